/*
 * Gives component type T one lazily found instance: the first read of Instance searches the scene
 * with FindObjectOfType, runs InitIfNeeded once and caches the result. Awake logs an error when
 * its object is not the cached instance.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviourWithInit where T : MonoBehaviourWithInit
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));

                // If nothing is found, an error is logged and null is returned; the next read
                // searches again.
                if (_instance == null)
                {
                    Debug.LogError(typeof(T) + " is nothing");
                }
                else
                {

                    _instance.InitIfNeeded();
                }
            }
            return _instance;
        }
    }

    sealed protected override void Awake()
    {
        // Reading Instance here may itself run the search and Init, if no instance is cached yet.
        if (this != Instance)
        {
            Debug.LogError(typeof(T) + " is duplicated");
        }
    }
}

public class MonoBehaviourWithInit : MonoBehaviour
{
    private bool _isInitialized = false;

    public void InitIfNeeded()
    {
        if (_isInitialized)
        {
            return;
        }
        Init();
        _isInitialized = true;
    }

    virtual protected void Init()
    {
    }

    virtual protected void Awake()
    {
    }
}
