// Stand-in for the Adfurikun movie reward SDK: a rewarded movie that is always prepared
// once initialised and "plays" over three frames, reporting to the src object.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
    public enum ADF_MovieStatus
    {
        ADF_MOVIE_READY,
        ADF_MOVIE_START,
        ADF_MOVIE_FINISH,
        ADF_MOVIE_MISS,
        ADF_MOVIE_CLOSE
    }

    private const string NetworkName = "StandIn";
    private const string OpenType = "";

    private GameObject srcObject;
    private bool prepared;

    public void setMovieRewardSrcObject(GameObject obj)
    {
        srcObject = obj;
    }

    public void initializeMovieReward()
    {
        prepared = true;
        Debug.Log("[Adfurikun] initialized, movie prepared");
    }

    public bool isPreparedMovieReward()
    {
        return prepared;
    }

    // START now, FINISH on the next frame, CLOSE on the frame after; the full-screen movie
    // sends the app to the background until it closes.
    public void playMovieReward()
    {
        Debug.Log("[Adfurikun] play movie");
        Send(ADF_MovieStatus.ADF_MOVIE_START);
        Engine.ApplicationPause(true);
        Engine.NextFrame(() =>
        {
            Send(ADF_MovieStatus.ADF_MOVIE_FINISH);
            Engine.NextFrame(() =>
            {
                Engine.ApplicationPause(false);
                Send(ADF_MovieStatus.ADF_MOVIE_CLOSE);
            });
        });
    }

    private void Send(ADF_MovieStatus status)
    {
        Debug.Log("[Adfurikun] " + status);
        if (srcObject != null)
        {
            srcObject.SendMessage("MovieRewardCallback", new ArrayList { (int)status, NetworkName, OpenType });
        }
    }
}
