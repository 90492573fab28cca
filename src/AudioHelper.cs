/*
 * Keeps a pool of AudioSource objects for each sound name, so that short sounds and background
 * music reuse instances instead of instantiating a prefab on every play. GetAudioSource takes a
 * pooled source or, when the pool is empty, instantiates the prefab "Audio/<name>" from Resources.
 * PutAudioSource deactivates a source and stores it again. Play borrows a source and hands it back
 * after a delay. PlayBGM holds one borrowed source in bgm until another track replaces it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioHelper : SingletonTemplate<AudioHelper> {
    /// <summary>
    /// Pool lists keyed by sound name; a list is created empty the first time a name is asked for
    /// or returned.
    /// </summary>
    private Dictionary<string, List<AudioSource>> cache = new Dictionary<string, List<AudioSource>>();
    private AudioSource bgm;

    private AudioSource GetAudioSource(string name) {
        if (string.IsNullOrEmpty(name)) {
            return null;
        }

        AudioSource retAudio = null;

        List<AudioSource> audios;

        // The list is created even when no prefab exists, so a missing name leaves an empty entry
        // behind.
        if (!cache.TryGetValue(name, out audios)) {
            audios = new List<AudioSource>();
            cache[name] = audios;
        }

        if (audios.Count == 0) {
            var prefab = Resources.Load<GameObject>("Audio/" + name);

            if (prefab != null) {
                retAudio = GameObject.Instantiate(prefab).GetComponent<AudioSource>();

                // The instance is renamed to the sound name because PlayBGM later uses bgm.name as
                // the pool key.
                retAudio.name = name;
            }
        } else {
            // Takes from the end, so the most recently returned source is reused first.
            retAudio = audios[audios.Count - 1];
            audios.RemoveAt(audios.Count - 1);
        }

        if (retAudio != null) {
            retAudio.gameObject.SetActive(true);
        }
        return retAudio;
    }

    private void PutAudioSource(string name, AudioSource audioSrc) {
        List<AudioSource> audios;

        if (!cache.TryGetValue(name, out audios)) {
            audios = new List<AudioSource>();
            cache[name] = audios;
        }

        // The check runs before adding, so a list grows to at most 51 entries: at 50 one more is
        // added, at 51 the source is destroyed.
        if (audios.Count > 50) {
            GameObject.Destroy(audioSrc.gameObject);
        } else {
            audioSrc.gameObject.SetActive(false);
            audios.Add(audioSrc);
        }
    }

    public void Play(string name, float pitch = 1.0f, float time = 1.0f) {
        if (!GameData.toggleAudio || GameData.Singleton.isAdShow) {
            return;
        }

        AudioSource audio = GetAudioSource(name);

        if (audio == null) {
            return;
        }

        var old = audio.pitch;
        audio.pitch = pitch;
        audio.Play();

        // The pitch is restored before the source goes back to the pool, so the next borrower
        // starts at the prefab's pitch; the source comes back after `time` seconds, whatever the
        // clip length.
        LeanTween.delayedCall(time, () => {
            audio.pitch = old;
            PutAudioSource(name, audio);
        });
    }

    public void PlayBGM(string name) {
        if (!GameData.toggleAudio || GameData.Singleton.isAdShow) {
            return;
        }

        // The same track asked for again is stopped and then played below, so it restarts from the
        // beginning.
        if (bgm != null && name == bgm.name) {
            bgm.Stop();
        }

        // Another track: the old source stops and goes back to the pool, and the new one is fetched.
        if (bgm != null && name != bgm.name) {
            bgm.Stop();
            PutAudioSource(bgm.name, bgm);
            bgm = null;
        }

        if (bgm == null) {
            bgm = GetAudioSource(name);
        }

        // A track with no prefab plays nothing.
        if (bgm != null) {
            bgm.Play();
        }
    }

    /// <summary>
    /// The source stays in bgm, so a later PlayBGM with the same name restarts it without a pool
    /// round trip.
    /// </summary>
    public void StopBGM() {
        if (bgm != null) {
            bgm.Stop();
        }
    }
}
