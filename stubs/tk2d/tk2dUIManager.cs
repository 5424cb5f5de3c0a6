// Stand-in for 2D Toolkit's tk2dUIManager: one per scene; drives tk2dUITime and raises OnInputUpdate each frame.
using System;
using UnityEngine;

public class tk2dUIManager : MonoBehaviour
{
    static tk2dUIManager sInstance;

    static tk2dUIManager()
    {
        Engine.OnReset += () => sInstance = null;
    }

    public static tk2dUIManager Instance { get { return sInstance; } }

    public event Action OnInputUpdate;

    void Awake()
    {
        sInstance = this;
        tk2dUITime.Init();
    }

    void OnDestroy()
    {
        if (sInstance == this) sInstance = null;
    }

    void Update()
    {
        tk2dUITime.Update();
        if (OnInputUpdate != null) OnInputUpdate();
    }
}
