/*
 * Polls the keyboard every frame. During an ongoing day it changes time speed and toggles the HUD.
 * Outside a dialogue or a big panel it moves and zooms the camera while keys are held.
 */
using UnityEngine;

public class KeyboardInputsManager : Singleton<KeyboardInputsManager>
{
    private void Update()
    {

        CheckDaytimeCommands();
        CheckCameraCommands();
        CheckEscapeCommand();
    }

    private void CheckDaytimeCommands()
    {
        // Speed keys and the HUD toggle only act while a day is running, so they do nothing during
        // management or menus.
        if (!DaytimeManager.IsDayOngoing) return;

        //Time speed
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape))
        {
            // Space or Escape pauses from any running speed, but unpausing always returns to
            // Normal rather than the previous speed.
            TimeManager.ChangeTimeSpeed(TimeManager.GetCurrentSpeedName() == EdaytimeSpeedName.Paused ? EdaytimeSpeedName.Normal : EdaytimeSpeedName.Paused);
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            TimeManager.ChangeTimeSpeed(EdaytimeSpeedName.Normal);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            TimeManager.ChangeTimeSpeed(EdaytimeSpeedName.Fast);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            TimeManager.ChangeTimeSpeed(EdaytimeSpeedName.VeryFast);
        }

        //HUD
        if (Input.GetKeyDown(KeyCode.P))
        {
            HUDManager.SwitchUIActive();
        }
    }

    private void CheckCameraCommands()
    {
        // No camera control while a dialogue or a big menu panel covers the street.
        if (DialogueManager.IsShowingDialogue || HUDManager.HasBigPanelOpened) return;

        // GetKey is true on every frame a key is held, so the camera keeps moving each frame. Left
        // and A move with +1, right and D with -1.
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) CameraMover.Move(1);
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) CameraMover.Move(-1);
        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) CameraMover.Zoom(1);
        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) CameraMover.Zoom(-1);
    }

    private void CheckEscapeCommand()
    {
    }
}
