/*
 * Keeps its GameObject alive across scene loads by marking it DontDestroyOnLoad.
 */
using UnityEngine;


public class LanguageManagerWorkaround : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad( gameObject );
    }
}
