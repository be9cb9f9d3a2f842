// Stand-in for the EasyTween UI animation plug-in: no animation, it only prints that the
// object was opened or closed.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    // Opens a closed object, closes an open one.
    public void OpenCloseObjectAnimation()
    {
        Debug.Log("[EasyTween] open/close");
    }
}
