using UnityEngine;

/// <summary>
/// Only exposes the most recently awoken instance. It has no behaviour of its own.
/// </summary>
public class GameMaster : MonoBehaviour
{
    public static GameMaster instance;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    
}
