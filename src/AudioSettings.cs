using UnityEngine;
using UnityEngine.UI;
using FMODUnity;
using FMOD.Studio;

/// <summary>
/// Binds five FMOD buses to sliders and stores each value in PlayerPrefs under its own key. The
/// metronome mute is stored as 1 or 0.
/// </summary>
public class AudioSettings : MonoBehaviour
{
    public Bus musicBus;
    public Bus sfxBus;
    public Bus ambientBus;
    private Bus voiceOverBus;
    private Bus masterBus;

    public Slider musicSlider;
    public Slider sfxSlider;
    public Slider ambientSlider;
    public Slider voiceOverSlider;
    public Slider masterSlider;

    public Toggle metronomeToggle;

    private MusicManager musicManager;

    private void Start()
    {
        // This can be null, so every call into it is guarded.
        musicManager = FindFirstObjectByType<MusicManager>();
        // This listener is attached before the saved state is loaded. Setting isOn during the load
        // fires it if the value changes, which saves the same value again.
        metronomeToggle.onValueChanged.AddListener(SetMetronomeMute);
        // Obtén referencias a los buses de FMOD
        musicBus = RuntimeManager.GetBus("bus:/Music");
        sfxBus = RuntimeManager.GetBus("bus:/SFX");
        ambientBus = RuntimeManager.GetBus("bus:/Ambient");
        voiceOverBus = RuntimeManager.GetBus("bus:/VoiceOver");
        // "bus:/" is the FMOD Studio path of the master bus.
        masterBus = RuntimeManager.GetBus("bus:/");

        // Cargar valores iniciales de los sliders
        LoadInitialSliderValues();

        // Añade listeners a los sliders para cambiar los volúmenes
        musicSlider.onValueChanged.AddListener(SetMusicVolume);
        // Slider listeners are attached only after loading, so setting slider values during the
        // load doesn't write back to PlayerPrefs.
        sfxSlider.onValueChanged.AddListener(SetSFXVolume);
        ambientSlider.onValueChanged.AddListener(SetAmbientVolume);
        voiceOverSlider.onValueChanged.AddListener(SetVoiceOverVolume);
        masterSlider.onValueChanged.AddListener(SetMasterVolume);
    }

    // Carga los valores iniciales de los sliders desde PlayerPrefs
    private void LoadInitialSliderValues()
    {
        // Carga los valores de PlayerPrefs o utiliza un valor predeterminado
        float musicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.75f);
        float sfxVolume = PlayerPrefs.GetFloat("SFXVolume", 0.75f);
        float ambientVolume = PlayerPrefs.GetFloat("AmbientVolume", 0.75f);
        float voiceOverVolume = PlayerPrefs.GetFloat("VoiceOverVolume", 0.75f);
        // Defaults apply only when a key has never been saved: 0.75 for the group buses, 1.0 for
        // master.
        float masterVolume = PlayerPrefs.GetFloat("MasterVolume", 1.0f);

        // Establece los volúmenes en FMOD
        musicBus.setVolume(musicVolume);
        sfxBus.setVolume(sfxVolume);
        ambientBus.setVolume(ambientVolume);
        voiceOverBus.setVolume(voiceOverVolume);
        masterBus.setVolume(masterVolume);

        // Actualiza los valores de los sliders
        musicSlider.value = musicVolume;
        sfxSlider.value = sfxVolume;
        ambientSlider.value = ambientVolume;
        voiceOverSlider.value = voiceOverVolume;
        masterSlider.value = masterVolume;

        //Toggle del metronomo
        bool isMuted = PlayerPrefs.GetInt("MetronomeMute", 0) == 1;
        metronomeToggle.isOn = isMuted;

        // Asegurarse de que el estado del metronomo se sincroniza
        if (musicManager != null)
        {
            musicManager.SetMetronomeMute(isMuted);
        }

    }

    // Métodos para cambiar y guardar el volumen
    public void SetMusicVolume(float volume)
    {
        // The slider value is passed to FMOD unchanged as a linear gain, so the slider's range
        // sets the allowed volumes.
        musicBus.setVolume(volume);
        PlayerPrefs.SetFloat("MusicVolume", volume);
        PlayerPrefs.Save();
    }

    public void SetSFXVolume(float volume)
    {
        sfxBus.setVolume(volume);
        PlayerPrefs.SetFloat("SFXVolume", volume);
        PlayerPrefs.Save();
    }

    public void SetAmbientVolume(float volume)
    {
        ambientBus.setVolume(volume);
        PlayerPrefs.SetFloat("AmbientVolume", volume);
        PlayerPrefs.Save();
    }

    public void SetVoiceOverVolume(float volume)
    {
        voiceOverBus.setVolume(volume);
        PlayerPrefs.SetFloat("VoiceOverVolume", volume);
        PlayerPrefs.Save();
    }

    public void SetMasterVolume(float volume)
    {
        masterBus.setVolume(volume);
        PlayerPrefs.SetFloat("MasterVolume", volume);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes 1 for muted and 0 otherwise, matching the read in LoadInitialSliderValues.
    /// </summary>
    public void SetMetronomeMute(bool isMuted)
    {
        // Guardar el estado del metronomo con PlayerPrefs
        PlayerPrefs.SetInt("MetronomeMute", isMuted ? 1 : 0);
        PlayerPrefs.Save();

        // Llama al método en MusicManager
        if (musicManager != null)
        {
            musicManager.SetMetronomeMute(isMuted);
        }
    }

}
