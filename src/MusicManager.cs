/*
 * Plays the sheet music for whichever player is in their game phase through an FMOD event
 * instance, and moves its timeline to the section for the current tempo. Each physics step it
 * polls the playhead against the markers from MarkersList. At each newly reached marker it either
 * applies a tempo change queued by TempoManager or raises OnNextBeat and rewrites the global
 * Vol/Pan parameters from the active cards. The metronome bus is muted, paused or faded down as
 * more cards become active.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FMOD;
using FMOD.Studio;
using FMODUnity;

public class MusicManager : MonoBehaviour
{
    public string player1SheetMusic;
    public string player2SheetMusic;
    public string playerSheetMusic;
    public GameObject player1Obj;
    public GameObject player2Obj;
    public GameObject playerObj;
    private string metronomeBusPath = "bus:/SFX/Click";
    public GameManager gameManager;
    private CardsManager cardsManager;
    public MetronomeManager metronomeManager;
    public TempoManager tempoManager;
    public MarkersList markersList;
    public EventInstance MusicInstance;
    public int currentPosition;
    public bool isPlaying = false;
    /// <summary>
    /// Resolved from metronomeBusPath in Awake; every mute, pause and fade goes through this bus.
    /// </summary>
    private Bus metronomeBus;
    private float originalMetronomeVolume = 0.9f;
    /// <summary>
    /// Name of the marker last handled; FindNextMarkerBasedOnLastPlayed takes the text after its
    /// first space as the suffix to look for in another tempo's section.
    /// </summary>
    public string lastPlayedMarker = "";
    public MarkersList.Marker lastReachedMarker = null;
    /// <summary>
    /// Timeline position where the current section starts. Markers are only checked once the
    /// playhead reaches it, and ApplyTempoChange moves it to the marker it jumps to.
    /// </summary>
    public int startPosition = 0;
    /// <summary>
    /// Reset before UpdateInstrumentsCards in StartMusicWithPreload and set at its end, so the
    /// coroutine only continues once the faders have been written.
    /// </summary>
    private bool adjustmentsCompleted = false;
    /// <summary>
    /// Queued by OnTempoChanged and applied at the next marker, so the jump to the new tempo's
    /// section happens on a marker boundary.
    /// </summary>
    private TempoManager.TempoState? pendingTempoChange = null;
    private bool isMetronomeMuted;
    /// <summary>
    /// Mute state saved by PauseMetronome; ResumeMetronome only unmutes when this is false.
    /// </summary>
    private bool wasGloballyMutedBeforePause;

    /// <summary>
    /// Suffixes of the global FMOD parameters "Vol" + id, grouped by instrument. All of them are
    /// set to 0 before a fader update or tuning setup, so any card not in play stays silent.
    /// </summary>
    private List<string> volumeParameterIds = new List<string>{
        //Melody
        "016", "017", "018", "019", "020", "021", "022", "023", "024", "025", "026", "027", "028", "029", "030",
        //Bass
        "116", "117", "118", "119", "120", "121", "122", "123", "124", "125", "126", "127", "128", "129", "130",
        //Rythm
        "216", "217", "218", "219", "220", "221", "222", "223", "224", "225", "226", "227", "228", "229", "230",
        //Drum
        "316", "317", "318", "319", "320", "321", "322", "323", "324", "325", "326", "327", "328", "329", "330", "331",
        //Horn
        "416", "417", "418", "419", "420", "421", "422", "423", "424", "425", "426", "427", "428", "429", "430",
        //Strings
        "516", "517", "518", "519", "520", "521", "522", "523", "524", "525", "526", "527", "528", "529", "530"};

    public delegate void BeatAction();
    /// <summary>
    /// Raised from OnMarkerReached for each new marker that is handled while no tempo change is
    /// pending.
    /// </summary>
    public event BeatAction OnNextBeat;

    /// <summary>
    /// Both sheet music paths start as "event:/Music/000" until UpdateSheetmusic replaces them from
    /// the card keys.
    /// </summary>
    private void Awake()
    {
        gameManager = FindFirstObjectByType<GameManager>();
        cardsManager = FindFirstObjectByType<CardsManager>();
        metronomeManager = FindFirstObjectByType<MetronomeManager>();
        tempoManager = FindFirstObjectByType<TempoManager>();
        markersList = GetComponent<MarkersList>();
        metronomeBus = RuntimeManager.GetBus(metronomeBusPath);
        player1SheetMusic = "event:/Music/000";
        player2SheetMusic = "event:/Music/000";
    }

    /// <summary>
    /// Creates an unstarted instance placed at player1Obj. The "MetronomeMute" preference is muted
    /// when it is 1, and a missing key counts as unmuted.
    /// </summary>
    private void Start()
    {
        markersList.LoadMarkers();
        tempoManager.OnTempoChanged += OnTempoChanged;
        RuntimeManager.LoadBank("Music", true);
        MusicInstance = RuntimeManager.CreateInstance(player1SheetMusic);
        ATTRIBUTES_3D music3d = RuntimeUtils.To3DAttributes(player1Obj);
        MusicInstance.set3DAttributes(music3d);
        bool isMuted = PlayerPrefs.GetInt("MetronomeMute", 0) == 1;
        SetMetronomeMute(isMuted);
        // Seeding this keeps a ResumeMetronome without an earlier PauseMetronome from unmuting a
        // metronome the player muted.
        wasGloballyMutedBeforePause = isMuted;
    }

    void FixedUpdate()
    {
        if (isPlaying)
        {
            MusicInstance.getTimelinePosition(out currentPosition);
            if (currentPosition >= startPosition)
            {
                CheckForMarkers(currentPosition);
            }
        }
        else
        {
            // Resetear todos los animadores de metrónomos
            foreach (Animator animator in metronomeManager.pendulumAnimator)
            {
                animator.SetInteger("Tempo", 0);
            }
        }
    }

    /// <summary>
    /// Picks the latest marker at or before the playhead. The loop stops at the first marker still
    /// ahead, so the markers must be in ascending time order. For example, with markers at 0, 1000
    /// and 2000 and the playhead at 1500, the one at 1000 is chosen. A marker is handled again only
    /// when a differently named one is reached.
    /// </summary>
    private void CheckForMarkers(int currentPosition)
    {
        lastReachedMarker = null; // Limpiar el último marcador alcanzado

        foreach (MarkersList.Marker marker in markersList.markers)
        {
            if (currentPosition >= marker.time)
            {
                lastReachedMarker = marker; // Actualizar el último marcador alcanzado
            }
            else
            {
                break; // Salir del bucle cuando se encuentra un marcador no alcanzado
            }
        }
        // Solo llamar OnMarkerReached si el marcador actual es diferente del último reproducido
        if (lastReachedMarker != null && (lastPlayedMarker != lastReachedMarker.name || lastPlayedMarker == ""))
        {
            OnMarkerReached(lastReachedMarker);
            lastPlayedMarker = lastReachedMarker.name;
        }
    }

    /// <summary>
    /// Only queues the tempo and plays the move sound. A newer change that arrives before the next
    /// marker replaces the queued one.
    /// </summary>
    private void OnTempoChanged(TempoManager.TempoState newTempo)
    {
        pendingTempoChange = newTempo; // Guarda el cambio de tempo pendiente
        RuntimeManager.PlayOneShotAttached("event:/SFX/Board/Metronome Move", metronomeManager.gameObject);
    }

    /// <summary>
    /// Seeks to the marker after the counterpart of the last played marker in the new tempo's
    /// section, then handles it at once. pendingTempoChange was already cleared, so the nested
    /// OnMarkerReached raises OnNextBeat instead of recursing. Without a match, playback continues
    /// where it is.
    /// </summary>
    private void ApplyTempoChange(TempoManager.TempoState newTempo)
    {
        MarkersList.Marker nextMarker = FindNextMarkerBasedOnLastPlayed(newTempo, lastPlayedMarker);
        if (nextMarker != null)
        {
            startPosition = nextMarker.time;
            MusicInstance.setTimelinePosition(startPosition);
            lastPlayedMarker = nextMarker.name;
            lastReachedMarker = nextMarker;
            OnMarkerReached(nextMarker);
        }
        else
        {
            UnityEngine.Debug.Log("No next marker found for tempo change.");
        }
    }

    /// <summary>
    /// A marker belongs to a tempo when its name begins with the enum name and a space. For
    /// example, with last marker "Adagio B" and tempo Allegro, the suffix is "B", and the marker
    /// after the first "Allegro …" ending in "B" is returned. EndsWith also matches "AB". An empty
    /// name gives an empty suffix, which every marker matches, so the section's second marker is
    /// returned.
    /// </summary>
    private MarkersList.Marker FindNextMarkerBasedOnLastPlayed(TempoManager.TempoState tempo, string lastMarkerName)
    {
        // Extraer el sufijo del último marcador
        string suffix = lastMarkerName.Substring(lastMarkerName.IndexOf(' ') + 1);

        // Filtrar los marcadores que comienzan con el tempo seleccionado
        var tempoMarkers = markersList.markers.Where(m => m.name.StartsWith(tempo.ToString() + " ")).ToList();

        // Encuentra el marcador que termina con el mismo sufijo
        var lastMarker = tempoMarkers.FirstOrDefault(m => m.name.EndsWith(suffix));

        if (lastMarker != null)
        {
            int lastIndex = tempoMarkers.IndexOf(lastMarker);
            // Retornar el marcador siguiente si hay uno, sino retornar null
            if (lastIndex >= 0 && lastIndex + 1 < tempoMarkers.Count)
            {
                return tempoMarkers[lastIndex + 1];
            }
            else
            {
                return null; // Si no hay siguiente marcador o si es el último
            }
        }

        return null; // Si no se encuentra el último marcador, retorna null
    }

    /// <summary>
    /// When a tempo change is queued, it is cleared before it is applied. Otherwise the marker is
    /// recorded, OnNextBeat is raised and the faders are rewritten.
    /// </summary>
    private void OnMarkerReached(MarkersList.Marker marker)
    {
        if (pendingTempoChange.HasValue)
        {
            var newTempo = pendingTempoChange.Value;
            pendingTempoChange = null;
            ApplyTempoChange(newTempo);
        }
        else
        {
            lastPlayedMarker = marker.name;
            OnNextBeat?.Invoke();
            UpdateInstrumentsCards();
        }
    }

    #region METRONOME AUDIO

    public void SetMetronomeMute(bool isMuted)
    {
        isMetronomeMuted = isMuted; // Set the new mute status
        UpdateMetronomeVolume();
    }

    public void UpdateMetronomeVolume() // FOR A BETTER IMMERSIVE EXPERIENCE
    {
        if (isMetronomeMuted)
        {
            metronomeBus.setVolume(0f);
        }
        else
        {
            AdjustMetronomeVolume();
        }
    }

    /// <summary>
    /// The volume depends on the active cards of the current player: 0 gives 1, 1 gives 0.9, 2
    /// gives 0.6, 3 gives 0.3, and 4 or more silence it. The player is read from the state's name,
    /// so a state without "Player1" or "Player2" counts nothing and gets volume 1.
    /// </summary>
    public void AdjustMetronomeVolume()
    {
        if (isMetronomeMuted)
        {
            metronomeBus.setVolume(0f);  // Ensuring metronome remains muted
            return;
        }

        int count = 0;

        // Determinar qué jugador está en fase de juego
        if (gameManager.currentState.ToString().Contains("Player1"))
        {
            foreach (GameObject instrument in cardsManager.currentInstrumentInGamePlayer1)
            {
                if (instrument != null && instrument.GetComponent<CardManager>().currentInGameState == CardManager.InGameState.Active)
                {
                    count++;
                }
            }
        }
        else if (gameManager.currentState.ToString().Contains("Player2"))
        {
            foreach (GameObject instrument in cardsManager.currentInstrumentInGamePlayer2)
            {
                if (instrument != null && instrument.GetComponent<CardManager>().currentInGameState == CardManager.InGameState.Active)
                {
                    count++;
                }
            }
        }

        float volume = 1f; // Establecer volumen al máximo por defecto

        // Adjust fader value based on the count
        // Ajustar el valor del fader según el conteo
        if (count == 1)
        {
            volume = 0.9f;
        }
        else if (count == 2)
        {
            volume = 0.6f;
        }
        else if (count == 3)
        {
            volume = 0.3f;
        }
        else if (count >= 4)
        {
            volume = 0.0f;
        }

        metronomeBus.setVolume(volume);
    }

    /// <summary>
    /// Gives the timeline position where each tempo's section starts in the sheet music event; any
    /// other value throws ArgumentOutOfRangeException.
    /// </summary>
    private int GetStartPositionForTempo(TempoManager.TempoState tempoState)
    {
        return tempoState switch
        {
            TempoManager.TempoState.Adagio => 0,
            TempoManager.TempoState.Andante => 264462,
            TempoManager.TempoState.Moderato => 448115,
            TempoManager.TempoState.Allegro => 606009,
            TempoManager.TempoState.Presto => 731009,
            _ => throw new System.ArgumentOutOfRangeException(nameof(tempoState), tempoState, null),
        };
    }
    #endregion

    #region SheetMusic
    /// <summary>
    /// When a player's event path changes while that player is in their game phase, the music is
    /// stopped and then started. Stopping comes first because SheetMusicAudioStart only replaces an
    /// instance that is not playing. A change for the other player is only stored for their next
    /// start.
    /// </summary>
    public void UpdateSheetmusic()
    {
        string newPlayer1SheetMusic = "event:/Music/" + cardsManager.player1SheetMusicKey;
        string newPlayer2SheetMusic = "event:/Music/" + cardsManager.player2SheetMusicKey;

        // Detener la música y cargar nuevos eventos si la tonalidad ha cambiado
        if (!player1SheetMusic.Equals(newPlayer1SheetMusic))
        {
            player1SheetMusic = newPlayer1SheetMusic;
            if (gameManager.currentState == GameManager.GameState.Player1GamePhase)
            {
                SheetMusicAudioStop();
                SheetMusicAudioStart(GameManager.GameState.Player1GamePhase);
            }
        }

        if (!player2SheetMusic.Equals(newPlayer2SheetMusic))
        {
            player2SheetMusic = newPlayer2SheetMusic;
            if (gameManager.currentState == GameManager.GameState.Player2GamePhase)
            {
                SheetMusicAudioStop();
                SheetMusicAudioStart(GameManager.GameState.Player2GamePhase);
            }
        }
    }

    /// <summary>
    /// When the instance is not playing, it is replaced by a new one placed at the chosen player's
    /// object. Playback starts only if that player's sheet music card count is exactly 1; otherwise
    /// the instance waits idle. Any other state keeps the previous playerObj and playerSheetMusic.
    /// </summary>
    public void SheetMusicAudioStart(GameManager.GameState player)
    {
        bool playAudio = false;

        if (player == GameManager.GameState.Player1GamePhase)
        {
            playerObj = player1Obj;
            playerSheetMusic = player1SheetMusic;
            if (cardsManager.cardsInSheetMusicPlayer1 == 1)
            {
                playAudio = true;
            }
        }
        else if (player == GameManager.GameState.Player2GamePhase)
        {
            playerObj = player2Obj;
            playerSheetMusic = player2SheetMusic;
            if (cardsManager.cardsInSheetMusicPlayer2 == 1)
            {
                playAudio = true;
            }
        }

        // Solo detener y recrear la instancia si la música no está activa
        PLAYBACK_STATE playbackState;
        MusicInstance.getPlaybackState(out playbackState);
        if (playbackState != PLAYBACK_STATE.PLAYING)
        {
            // Detener y liberar la instancia anterior si es necesario
            if (MusicInstance.isValid())
            {
                MusicInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
                MusicInstance.release();
            }

            // Crear una nueva instancia del evento para la seleccionada
            MusicInstance = RuntimeManager.CreateInstance(playerSheetMusic);

            // Actualizar la posición y atributos 3D
            ATTRIBUTES_3D music3d = RuntimeUtils.To3DAttributes(playerObj);
            MusicInstance.set3DAttributes(music3d);

            // Solo configurar parámetros y preparar la música
            if(playAudio){
                StartMusic();
            }
        }
    }
    private void StartMusic()
    {
        StartCoroutine(StartMusicWithPreload());
    }
    /// <summary>
    /// The steps run in a fixed order: seek to the tempo's section, wait for sample loading, write
    /// the faders, pause half a second, set the metronome tempo, wait until no pendulum animator
    /// has Tempo 0, and then start. isPlaying is set only here, which enables marker polling.
    /// </summary>
    private IEnumerator StartMusicWithPreload()
    {
        // Establecer la posición de la línea de tiempo para comenzar
        startPosition = GetStartPositionForTempo(tempoManager.currentTempo);
        MusicInstance.setTimelinePosition(startPosition);
        // Esperar hasta que todos los datos de muestra estén cargados
        yield return new WaitUntil(() => !FMODUnity.RuntimeManager.AnySampleDataLoading());
        adjustmentsCompleted = false;
        // Ajustar los volúmenes de los instrumentos y faders de los jugadores
        UpdateInstrumentsCards();
        yield return new WaitUntil(() => adjustmentsCompleted);
        // Esperar medio segundo antes de comenzar la reproducción
        yield return new WaitForSeconds(0.5f);
        // Establecer el parámetro de tempo para el metrónomo
        metronomeManager.SetTempoParameter(1);
        // Esperar hasta que el primer metrónomo se active
        yield return new WaitUntil(() => !System.Array.Exists(metronomeManager.pendulumAnimator, animator => animator.GetInteger("Tempo") == 0));
        // Comprobar el estado de reproducción antes de empezar la música
        PLAYBACK_STATE playbackState;
        MusicInstance.getPlaybackState(out playbackState);
        if (playbackState != PLAYBACK_STATE.PLAYING)
        {
            // Empezar la música
            MusicInstance.start();
            isPlaying = true;
        }
    }

    public void SheetMusicAudioStop()
    {
        if (MusicInstance.isValid())
        {
            StopAllMusic();
        }
    }
    /// <summary>
    /// Unsubscribing keeps TempoManager from calling back into a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        StopAllMusic();
        tempoManager.OnTempoChanged -= OnTempoChanged;
    }

    /// <summary>
    /// isPlaying is cleared first so FixedUpdate stops polling. The released instance must be
    /// recreated before it can play again.
    /// </summary>
    public void StopAllMusic()
    {
        isPlaying = false;
        MusicInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        MusicInstance.release();
    }

    #endregion
    #region FADERS

    /// <summary>
    /// Writes the faders for the player in a game or scoring phase. Active cards get Vol 1 and a
    /// pan from their slot, and cards sharing a key get the average. For player 1, one key in slots
    /// 0 and 3 pans at (10 + -30) / 2 = -10. In any other state every fader stays 0.
    /// adjustmentsCompleted is always set.
    /// </summary>
    public void UpdateInstrumentsCards()
    {
        foreach (var id in volumeParameterIds)
        {
            RuntimeManager.StudioSystem.setParameterByName("Vol" + id, 0f);
        }

        GameObject[] cards = null;
        bool isPlayer1 = true;

        if (gameManager.currentState == GameManager.GameState.Player1GamePhase || gameManager.currentState == GameManager.GameState.Player1ScoringPhase)
        {
            cards = cardsManager.currentInstrumentInGamePlayer1;
            isPlayer1 = true;
        }
        else if (gameManager.currentState == GameManager.GameState.Player2GamePhase || gameManager.currentState == GameManager.GameState.Player2ScoringPhase)
        {
            cards = cardsManager.currentInstrumentInGamePlayer2;
            isPlayer1 = false;
        }

        var cardPannerGroups = new Dictionary<string, List<float>>();

        if (cards != null)
        {
            foreach (var card in cards)
            {
                if (card != null && cardsManager.cardManagers.TryGetValue(card, out CardManager cardManager))
                {
                    if (cardManager.currentInGameState == CardManager.InGameState.Active)
                    {
                        RuntimeManager.StudioSystem.setParameterByName("Vol" + cardManager.cardNameKey, 1f);

                        // Establecer los Panner para cada lugar en el orden
                        float pannerValue = GetPannerValueForPosition(System.Array.IndexOf(cards, card), isPlayer1);

                        if (!cardPannerGroups.ContainsKey(cardManager.cardNameKey))
                        {
                            cardPannerGroups[cardManager.cardNameKey] = new List<float>();
                        }
                        cardPannerGroups[cardManager.cardNameKey].Add(pannerValue);
                    }
                    else
                    {
                        RuntimeManager.StudioSystem.setParameterByName("Vol" + cardManager.cardNameKey, 0f);
                    }
                }
            }

            // Configurar Panner basado en la categoría de la carta y el número total de cartas del mismo tipo
            foreach (var group in cardPannerGroups)
            {
                float averagePanner = group.Value.Average();
                RuntimeManager.StudioSystem.setParameterByName("Pan" + group.Key, averagePanner);
            }
        }

        adjustmentsCompleted = true;
    }

    /// <summary>
    /// Slots spread outward from the centre and alternate sides: slot 0 is at 10, slot 1 at -10,
    /// slot 2 at 30, and so on up to ±90. Player 2 gets the mirror image, and slots outside 0–9
    /// give 0.
    /// </summary>
    private float GetPannerValueForPosition(int position, bool isPlayerOne)
    {
        float pannerValue = 0f; // Valor por defecto

        // Definir los valores del panner para cada jugador según la posición especificada
        if (isPlayerOne)
        {
            switch (position)
            {
                case 0: pannerValue = 10f;  break;
                case 1: pannerValue = -10f; break;
                case 2: pannerValue = 30f;  break;
                case 3: pannerValue = -30f; break;
                case 4: pannerValue = 50f;  break;
                case 5: pannerValue = -50f; break;
                case 6: pannerValue = 70f;  break;
                case 7: pannerValue = -70f; break;
                case 8: pannerValue = 90f;  break;
                case 9: pannerValue = -90f; break;
            }
        }
        else // Invertir valores para el jugador 2
        {
            switch (position)
            {
                case 0: pannerValue = -10f; break;
                case 1: pannerValue = 10f;  break;
                case 2: pannerValue = -30f; break;
                case 3: pannerValue = 30f;  break;
                case 4: pannerValue = -50f; break;
                case 5: pannerValue = 50f;  break;
                case 6: pannerValue = -70f; break;
                case 7: pannerValue = 70f;  break;
                case 8: pannerValue = -90f; break;
                case 9: pannerValue = 90f;  break;
            }
        }

        return pannerValue;
    }

    /// <summary>
    /// Player 1's deck is placed at player2Obj and player 2's deck at player1Obj.
    /// </summary>
    public void InitializeTuningAudio()
    {
        foreach (var id in volumeParameterIds)
        {
            RuntimeManager.StudioSystem.setParameterByName("Vol" + id, 0f);
        }

        PlayerDecks decks = DeckSaveLoadManager.LoadDecks();

        InitializeDeckAudio(decks.player1CardKeys, player2Obj);
        InitializeDeckAudio(decks.player2CardKeys, player1Obj);
    }

    /// <summary>
    /// Releasing right after start lets FMOD free the instance once it finishes. Pan values here
    /// come from the fixed table, not from slot order.
    /// </summary>
    private void InitializeDeckAudio(List<string> cardKeys, GameObject playerObj)
    {
        EventInstance tuningInstance = RuntimeManager.CreateInstance("event:/Music/Tuning");
        ATTRIBUTES_3D tuningAttributes = RuntimeUtils.To3DAttributes(playerObj);
        tuningInstance.set3DAttributes(tuningAttributes);

        foreach (var cardName in cardKeys)
        {
            // Establecer volumen a 1 para todas las cartas del deck
            float volume = 1f;
            // Calcular el valor del Panner
            float pannerValue = CalculatePannerValue(cardName);

            // Configurar parámetros de FMOD
            RuntimeManager.StudioSystem.setParameterByName("Vol" + cardName, volume);
            RuntimeManager.StudioSystem.setParameterByName("Pan" + cardName, pannerValue);
        }

        tuningInstance.start();
        tuningInstance.release();
    }

    /// <summary>
    /// Unknown keys pan to 0; the table is rebuilt on every call.
    /// </summary>
    private float CalculatePannerValue(string cardNameKey)
    {
        Dictionary<string, float> pannerValues = new Dictionary<string, float>
        {
            {"016", 90f}, {"017", 60f}, {"018", 30f}, {"019", -30f}, {"020", -60f},
            {"021", -90f}, {"022", 60f}, {"023", -60f}, {"024", 30f}, {"025", 60f},
            {"026", 30f}, {"027", 60f}, {"028", -60f}, {"029", 0f}, {"030", -30f},
            {"116", -30f}, {"117", 0f}, {"118", 90f}, {"119", 30f}, {"120", -30f},
            {"121", -90f}, {"122", -30f}, {"123", -60f}, {"124", -90f}, {"125", 60f},
            {"126", 30f}, {"127", -60f}, {"128", -60f}, {"129", 90f}, {"130", -90f},
            {"216", -30f}, {"217", -30f}, {"218", 60f}, {"219", -60f}, {"220", 0f},
            {"221", 0f}, {"222", 90f}, {"223", 30f}, {"224", -60f}, {"225", -60f},
            {"226", -60f}, {"227", -60f}, {"228", 60f}, {"229", -60f}, {"230", 30f},
            {"316", 0f}, {"317", -30f}, {"318", -60f}, {"319", 60f}, {"320", -90f},
            {"321", 90f}, {"322", 30f}, {"323", 90f}, {"324", 90f}, {"325", -60f},
            {"326", 0f}, {"327", -60f}, {"328", 60f}, {"329", -90f}, {"330", 30f},
            {"416", 90f}, {"417", 30f}, {"418", 60f}, {"419", 0f}, {"420", 60f},
            {"421", 0f}, {"422", 0f}, {"423", 60f}, {"424", 0f}, {"425", -60f},
            {"426", 90f}, {"427", 0f}, {"428", -90f}, {"429", -30f}, {"430", -60f},
            {"516", 0f}, {"517", -60f}, {"518", 60f}, {"519", 90f}, {"520", -90f},
            {"521", 60f}, {"522", 0f}, {"523", 0f}, {"524", 0f}, {"525", 0f},
            {"526", 0f}, {"527", 0f}, {"528", 0f}, {"529", -90f}, {"530", 90f}
        };

        if (pannerValues.TryGetValue(cardNameKey, out float pannerValue))
        {
            return pannerValue;
        }

        return 0f; // Valor por defecto si la clave no se encuentra
    }
    #endregion
    /// <summary>
    /// A second call before ResumeMetronome records the already muted state and a volume of 0, so
    /// the following Resume leaves the metronome silent.
    /// </summary>
    public void PauseMetronome()
    {
        metronomeBus.getVolume(out originalMetronomeVolume);
        wasGloballyMutedBeforePause = isMetronomeMuted; // Guarda el estado actual de isMetronomeMuted
        isMetronomeMuted = true; // Silencia el metrónomo globalmente
        metronomeBus.setVolume(0f); // Ensure it's muted by explicitly calling mute
    }

    /// <summary>
    /// The fader is not recomputed from the active cards here; the volume saved at pause is
    /// restored as it was.
    /// </summary>
    public void ResumeMetronome()
    {
        if (!wasGloballyMutedBeforePause)
        {
            isMetronomeMuted = false; // Restaura el estado previo
            metronomeBus.setVolume(originalMetronomeVolume); // Restaura el volumen original y desmutea el metrónomo
        }
        // Si wasGloballyMutedBeforePause es true, isMetronomeMuted permanece true y el metrónomo sigue silenciado
    }
}
