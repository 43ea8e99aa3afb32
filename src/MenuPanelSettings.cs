/*
 * Settings menu panel that mirrors saved preferences into its widgets on open and writes widget
 * changes back through PlayerPrefsController and SettingsManager. Opening runs RefreshSettings,
 * which sets toggles without firing their callbacks and reapplies fullscreen, resolution, cursor
 * size and mixer volumes; closing saves global data. Resolution choices are rebuilt from the
 * screen's list each time, with _resolutions kept parallel to the dropdown options. Volume buttons
 * step an index clamped into _volumeLevels, and that index picks both the bar sprite and the mixer
 * value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using TMPro;

public class MenuPanelSettings : MenuPanel
{
  /// <summary>
  /// Minimum width-to-height ratio for a listed resolution: 1920x1080 passes (1080 × 1.59 = 1717.2
  /// ≤ 1920), while 1280x1024 is dropped (1628.16 &gt; 1280).
  /// </summary>
  private const float MIN_RESOLUTION_RATIO = 1.59f;
  private const string SOUNDS_MIXER_PARAM = "SoundsVolume";
  private const string MUSIC_MIXER_PARAM = "MusicVolume";
  
  [Header ("Data")]
  [SerializeField] private float[] _volumeLevels;

  [Header ("References")]
  [SerializeField] private Toggle _toggleFullscreen;
  [SerializeField] private TMP_Dropdown _resolutionDropdown;
  [SerializeField] private VolumeBars _musicBars;
  [SerializeField] private VolumeBars _soundsBars;
  [SerializeField] private AudioMixer _musicMixer;
  [SerializeField] private AudioMixer _soundMixer;
  [SerializeField] private Toggle _toggleVillagerFollow;
  [SerializeField] private Toggle _toggleVillagerZoom;
  [SerializeField] private Toggle _toggleVillagerPause;
  [SerializeField] private Toggle _toggleBigCursor;

  /// <summary>
  /// Holds the kept resolutions in the same order as the dropdown options, so dropdown index i maps
  /// to _resolutions[i].
  /// </summary>
  private readonly List<Resolution> _resolutions = new List<Resolution>();

  public override void Open()
  {
    base.Open();
    RefreshSettings();
  }

  public override void Close()
  {
    base.Close();
    SaveManager.SaveGlobal();
  }

  public void RefreshSettings()
  {
    // The without-notify setters keep the toggle callbacks from firing and writing the same values
    // back while the panel is being populated.
    _toggleVillagerFollow.SetIsOnWithoutNotify(SettingsManager.IsVillagerClickFollow);
    _toggleVillagerZoom.SetIsOnWithoutNotify(SettingsManager.IsVillagerClickZoom);
    _toggleVillagerPause.SetIsOnWithoutNotify(SettingsManager.IsVillagerClickPause);
    RefreshCursorSize();
    RefreshFullScreen();
    RefreshResolutions();
    RefreshMusicVolume();
    RefreshSoundsVolume();
  }

  private void RefreshCursorSize()
  {
    _toggleBigCursor.SetIsOnWithoutNotify(SettingsManager.IsBigCursor);
    CursorManager.RefreshCursorSize();
  }

  private void RefreshFullScreen()
  {
    _toggleFullscreen.SetIsOnWithoutNotify(PlayerPrefsController.IsFullScreen);
    // Also applies the saved flag to the screen, so opening the panel reasserts the saved
    // fullscreen mode.
    Screen.fullScreen = PlayerPrefsController.IsFullScreen;
  }

  private void RefreshResolutions()
  {
    Resolution[] resolutions = Screen.resolutions;
    List<string> options = new List<string>();
    int lastWidth = 0;
    int lastHeight = 0;
    _resolutions.Clear();
    int index = 0;

    foreach (Resolution resolution in resolutions)
    {
      // An entry with the same size as the last kept one is skipped, so sizes repeated in a row
      // (for example at several refresh rates) appear once; lastWidth and lastHeight only track
      // kept entries.
      if (lastWidth != resolution.width || lastHeight != resolution.height)
      {
        if (resolution.height * MIN_RESOLUTION_RATIO > resolution.width)
        {
          continue;
        }

        _resolutions.Add(resolution);
        options.Add(string.Format(
          "{0} x {1}",
          resolution.width,
          resolution.height));

        lastWidth = resolution.width;
        lastHeight = resolution.height;

        // While the user has not chosen a resolution, the index of the entry matching the current
        // screen size is recorded.
        if (!PlayerPrefsController.HasSetResolution
          && resolution.width == Screen.currentResolution.width
          && resolution.height == Screen.currentResolution.height)
        {
          PlayerPrefsController.SetResolutionIndex(index);
        }

        index++;
      }
    }

    // If every size was filtered out, a 1920x1080 entry is added to _resolutions only, so the step
    // below has something to apply; the dropdown options stay empty.
    if (index == 0)
    {
      // No res found
      Resolution res = new Resolution();
      res.width = 1920;
      res.height = 1080;
      _resolutions.Add(res);
      index = 1;
    }

    // With no user choice saved, the last kept entry is recorded and applied, using the saved
    // fullscreen flag.
    if (!PlayerPrefsController.HasSetResolution)
    {
      // No res saved in options, set current to last
      PlayerPrefsController.SetResolutionIndex(index - 1);
      Screen.SetResolution(_resolutions[index - 1].width, _resolutions[index - 1].height, PlayerPrefsController.IsFullScreen);
    }

    _resolutionDropdown.ClearOptions();
    _resolutionDropdown.AddOptions(options);

    if (PlayerPrefsController.ResolutionIndex >= options.Count)
    {
      PlayerPrefsController.SetResolutionIndex(options.Count);
    }

    _resolutionDropdown.value = PlayerPrefsController.ResolutionIndex;
    _resolutionDropdown.RefreshShownValue();
  }

  private void MusicDown()
  {
    // Clamping keeps the level a valid index: with 5 levels, pressing up at 4 stays at 4, and
    // pressing down at 0 stays at 0.
    PlayerPrefsController.SetMusicVolume(Mathf.Clamp(PlayerPrefsController.MusicVolume - 1, 0, _volumeLevels.Length - 1));
    RefreshMusicVolume();
  }

  private void MusicUp()
  {
    PlayerPrefsController.SetMusicVolume(Mathf.Clamp(PlayerPrefsController.MusicVolume + 1, 0, _volumeLevels.Length - 1));
    RefreshMusicVolume();
  }

  private void SoundsDown()
  {
    PlayerPrefsController.SetSoundsVolume(Mathf.Clamp(PlayerPrefsController.SoundsVolume - 1, 0, _volumeLevels.Length - 1));
    RefreshSoundsVolume();
  }

  private void SoundsUp()
  {
    PlayerPrefsController.SetSoundsVolume(Mathf.Clamp(PlayerPrefsController.SoundsVolume + 1, 0, _volumeLevels.Length - 1));
    RefreshSoundsVolume();
  }

  private void RefreshMusicVolume()
  {
    int soundLevel = PlayerPrefsController.MusicVolume;
    _musicBars.SetBars(soundLevel);
    // Writes the chosen level's value from _volumeLevels to the exposed mixer parameter named by
    // the constant.
    _musicMixer.SetFloat(MUSIC_MIXER_PARAM, _volumeLevels[soundLevel]);
  }

  private void RefreshSoundsVolume()
  {
    int soundLevel = PlayerPrefsController.SoundsVolume;
    _soundsBars.SetBars(soundLevel);
    _soundMixer.SetFloat(SOUNDS_MIXER_PARAM, _volumeLevels[soundLevel]);
  }

  public void OnFullscreenToggle(bool value)
  {
    PlayerPrefsController.SetFullScreen(value);
    RefreshFullScreen();
  }

  public void OnResolutionDropdownValueSelected(int index)
  {
    PlayerPrefsController.SetResolutionIndex(index);
    // Marking the choice as user-set stops later refreshes from replacing it with the current or
    // last resolution.
    PlayerPrefsController.SetHasSetResolution(true);
    Screen.SetResolution(_resolutions[index].width, _resolutions[index].height, PlayerPrefsController.IsFullScreen);
  }

  public void OnMusicDownClicked()
  {
    MusicDown();
  }

  public void OnMusicUpClicked()
  {
    MusicUp();
  }

  public void OnSoundsDownClicked()
  {
    SoundsDown();
  }

  public void OnSoundsUpClicked()
  {
    SoundsUp();
  }

  public void OnToggleVillagerFollow(bool value)
  {
    SettingsManager.SetIsVillagerClickFollow(value);
  }

  public void OnToggleVillagerZoom(bool value)
  {
    SettingsManager.SetIsVillagerClickZoom(value);
  }

  public void OnToggleVillagerPause(bool value)
  {
    SettingsManager.SetIsVillagerClickPause(value);
  }

  public void OnToggleBigCursor(bool value)
  {
    SettingsManager.SetIsBigCursor(value);
    // Refreshing after the setter lets CursorManager apply the new size and resyncs the toggle.
    RefreshCursorSize();
  }
}
