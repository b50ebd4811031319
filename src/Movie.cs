/*
 * A GUI object that plays a named movie file full screen on black, cancellable by input. It sends
 * OnAnimStart before the movie and OnAnimEnd after it through SendMessage.
 */
using UnityEngine;

[AddComponentMenu("GUI/Movie")]
public class Movie : GUIObject
{
    public string movieName;
    public bool autoplay = true;

    protected override void Start()
    {
        Debug.Log("Movie starting!");
        base.Start();

        if(this.autoplay)
        {
            this.Play();
        }
    }
    
    public void Pause()
    {
        
    }
    
    public void Play()
    {
        // Send some message to someone, maybe our GUIManager.
        SendMessage("OnAnimStart", "Movie", SendMessageOptions.DontRequireReceiver);
        // The file is looked up under the app's persistent data folder, and OnComplete runs as
        // soon as this call returns.
        Handheld.PlayFullScreenMovie(Application.persistentDataPath + "/" + this.movieName, Color.black, FullScreenMovieControlMode.CancelOnInput);
        OnComplete(); // shortcut
    }
    
    public void Stop()
    {
        
    }
    
    protected virtual void OnComplete()
    {
        SendMessage("OnAnimEnd", "Movie", SendMessageOptions.DontRequireReceiver);
    }
}
