// Stand-in for the game engine's camera, sound, looks and effects, written from the scripts' calls;
// it is not the engine. Nothing is drawn or heard: a sound prints its clip's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

/// <summary>Projects orthographically: orthographicSize is half the screen's height in world units.</summary>
public class Camera : Behaviour {
    public float orthographicSize = 5;

    public static Camera main {
        get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
    }

    float pixelsPerUnit { get { return Screen.height / 2f / orthographicSize; } }

    public Vector3 WorldToScreenPoint(Vector3 position) {
        Vector3 local = Quaternion.Inverse(transform.rotation.normalized) * (position - transform.position);
        return new Vector3(Screen.width / 2f + local.x * pixelsPerUnit, Screen.height / 2f + local.y * pixelsPerUnit, local.z);
    }

    /// <summary>z is the distance in front of the camera.</summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) {
        var local = new Vector3((position.x - Screen.width / 2f) / pixelsPerUnit, (position.y - Screen.height / 2f) / pixelsPerUnit, position.z);
        return transform.position + transform.rotation.normalized * local;
    }
}

public class AudioClip : Object {
    public float length;

    public AudioClip(string name, float length) { this.name = name; this.length = length; }
}

/// <summary>Plays until the clip's length is over unless it loops; a disabled source plays nothing.</summary>
public class AudioSource : Behaviour {
    public AudioClip clip;
    public bool loop;
    bool _playing;
    float _startTime;

    bool audible { get { return enabled && gameObject.activeInHierarchy; } }

    public bool isPlaying {
        get { return _playing && clip != null && (loop || Time.time - _startTime < clip.length); }
    }

    public void Play() {
        if(!audible || clip == null) return;
        _playing = true;
        _startTime = Time.time;
        Console.WriteLine("sound: " + clip.name + (loop ? " (loop)" : ""));
    }

    public void PlayOneShot(AudioClip clip, float volumeScale = 1) {
        if(audible) Console.WriteLine("sound: " + clip.name);
    }

    public void Stop() {
        if(isPlaying) Console.WriteLine("sound stopped: " + clip.name);
        _playing = false;
    }
}

public class Material {
    readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

    public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

    public void SetColor(string propertyName, Color color) { _colors[propertyName] = color; }
    internal Color GetColor(string propertyName) { return _colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }

    internal Material Copy() {
        var copy = new Material();
        foreach(var pair in _colors) copy._colors[pair.Key] = pair.Value;
        return copy;
    }
}

/// <summary>Each renderer has its own material, copied when the object is instantiated.</summary>
public class Renderer : Behaviour {
    public Material material = new Material();

    internal override Component Copy() {
        var copy = (Renderer)base.Copy();
        copy.material = material.Copy();
        return copy;
    }
}

public class TrailRenderer : Renderer { }

public class Animation : Behaviour {
    string _playing;

    public void Play(string animation) { _playing = animation; }
    public bool IsPlaying(string name) { return _playing == name; }
}

public class ParticleSystem : Component {
    public float emissionRate;
    public int maxParticles;
    public float startSpeed;
    public bool enableEmission = true;
    public bool isStopped { get; private set; }

    public void Stop() { isStopped = true; }
}
}

// Stand-in for the 2D Toolkit plug-in's text, sprite animation and camera, written from the scripts'
// calls; it is not the plug-in.

/// <summary>Shows its text and colour once committed; prints what it shows when that changes.</summary>
public class tk2dTextMesh : UnityEngine.MonoBehaviour {
    public string text = "";
    public UnityEngine.Color color = UnityEngine.Color.white;
    string _shown;

    public void Commit() {
        string shown = string.Format("\"{0}\" {1}", text, color);
        if(shown == _shown) return;
        _shown = shown;
        Console.WriteLine("text: " + gameObject.name + " " + shown);
    }
}

public class tk2dSpriteAnimator : UnityEngine.MonoBehaviour {
    string _clip;

    public void Play(string name) { _clip = name; }
    public bool IsPlaying(string name) { return _clip == name; }
}

public class tk2dCamera : UnityEngine.MonoBehaviour {
    /// <summary>The scene's tk2dCamera.</summary>
    public static tk2dCamera Instance {
        get { return UnityEngine.Engine.Active().Select(g => g.GetComponent<tk2dCamera>()).FirstOrDefault(c => c != null); }
    }
}
