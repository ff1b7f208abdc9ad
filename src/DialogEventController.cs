using System;

/// <summary>
/// Events of the runner's dialogs: OnMapTweeningFinish is raised when a dialog's map has finished
/// its tween.
/// </summary>
public static class DialogEventController
{
    public static event Action OnMapTweeningFinish;
}
