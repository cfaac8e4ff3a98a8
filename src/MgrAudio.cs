/*
 * Plays sound clips by name from Resources "Audio/", keeping a list of AudioSource child objects
 * for each name. Play reuses a source that is already playing, or else restarts the first one.
 * MultPlay overlaps sounds by taking an idle source or adding a new one. DestroyAudio drops a
 * name's list and destroys its sources, either at once or after a fading coroutine. GetList prunes
 * destroyed sources on each lookup, and every start goes through Begin, which reports the name to
 * onPlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MgrAudio : MonoBehaviour
{
    //每次开始播放音效时通知(名字)
    public static Action<string> onPlay;

    /// <summary>
    /// Keyed by clip name; a list grows past one source only when MultPlay finds none idle.
    /// </summary>
    private readonly Dictionary<string, List<AudioSource>> m_Sources = new Dictionary<string, List<AudioSource>>();

    //同名音效正在播放时保留原来的
    public AudioSource Play(string name, bool isLoop = false, float volume = 1f, float pitch = 1f)
    {
        List<AudioSource> list = GetList(name);
        foreach (AudioSource s in list)
        {
            if (s.isPlaying)
            {
                // The playing source is returned as is, so the new loop, volume and pitch are not
                // applied to it.
                return s;
            }
        }
        // With none playing, list[0] is restarted with the new settings even if MultPlay added
        // more, and a source is created only when the list is empty.
        return Begin(list.Count > 0 ? list[0] : Create(name, list), name, isLoop, volume, pitch);
    }

    //同名音效正在播放时再叠加一个
    public void MultPlay(string name, float volume = 1f, float pitch = 1f)
    {
        List<AudioSource> list = GetList(name);
        // For example, if two sources exist and one is playing, the idle one is reused; if both
        // are playing, a third is created.
        AudioSource free = list.Find(s => !s.isPlaying);
        Begin(free != null ? free : Create(name, list), name, false, volume, pitch);
    }

    public void Stop(string name)
    {
        // Stop keeps the sources in the list, so a later Play or MultPlay restarts them instead of
        // creating new ones.
        foreach (AudioSource s in GetList(name))
        {
            s.Stop();
        }
    }

    public bool IsPlaying(string name)
    {
        return GetList(name).Exists(s => s.isPlaying);
    }

    //time 秒后移除该名字的所有音效，fade 时音量在这段时间内渐弱
    public void DestroyAudio(string name, float time = 0f, bool fade = true)
    {
        List<AudioSource> list;
        if (!m_Sources.TryGetValue(name, out list))
        {
            return;
        }
        // The key is removed before any fade, so a Play of the same name during the fade builds a
        // fresh list and is not destroyed with the old one.
        m_Sources.Remove(name);
        if (time <= 0f)
        {
            Remove(list);
        }
        else
        {
            StartCoroutine(IE_Destroy(list, time, fade));
        }
    }

    IEnumerator IE_Destroy(List<AudioSource> list, float time, bool fade)
    {
        // Start volumes are captured once so each frame scales from them linearly: volume 0.8 with
        // time 2 gives 0.8 × (1 − 1/2) = 0.4 at t = 1. With fade false the sources play on
        // unchanged until time has passed.
        float[] volumes = list.ConvertAll(s => s.volume).ToArray();
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            for (int i = 0; fade && i < list.Count; i++)
            {
                // A source destroyed elsewhere during the wait compares equal to null and is
                // skipped.
                if (list[i] != null)
                {
                    list[i].volume = volumes[i] * (1f - t / time);
                }
            }
            yield return null;
        }
        Remove(list);
    }

    void Remove(List<AudioSource> list)
    {
        foreach (AudioSource s in list)
        {
            if (s != null)
            {
                s.Stop();
                // Destroys the whole child object made by Create, not only the AudioSource.
                Destroy(s.gameObject);
            }
        }
    }

    List<AudioSource> GetList(string name)
    {
        List<AudioSource> list;
        if (!m_Sources.TryGetValue(name, out list))
        {
            list = new List<AudioSource>();
            m_Sources[name] = list;
        }
        // Drops sources whose objects were destroyed outside this class, so callers never touch a
        // dead source.
        list.RemoveAll(s => s == null);
        return list;
    }

    AudioSource Create(string name, List<AudioSource> list)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform);
        AudioSource source = go.AddComponent<AudioSource>();
        // Resources.Load gives null when no clip is at this path; the source is still created, and
        // Begin still reports it to onPlay.
        source.clip = Resources.Load<AudioClip>("Audio/" + name);
        list.Add(source);
        return source;
    }

    AudioSource Begin(AudioSource source, string name, bool isLoop, float volume, float pitch)
    {
        source.loop = isLoop;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        // onPlay is static, so it hears every MgrAudio's sounds.
        if (onPlay != null)
        {
            onPlay(name);
        }
        return source;
    }
}
