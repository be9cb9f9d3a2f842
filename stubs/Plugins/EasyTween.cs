// Stand-in for the EasyTween UI animation plug-in: no animation, it only toggles
// between opened and closed.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    // Whether the animated object is open (it starts closed).
    public bool opened;

    // Opens a closed object, closes an open one.
    public void OpenCloseObjectAnimation()
    {
        opened = !opened;
        Debug.Log("[EasyTween] " + (opened ? "opened" : "closed"));
    }
}
