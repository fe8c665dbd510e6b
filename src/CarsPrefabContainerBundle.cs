/*
 * Keeps a single holder of car prefabs and two inspector flags across scene loads. The first
 * instance to wake is kept, and any later duplicate destroys its whole GameObject.
 */
using UnityEngine;

public class CarsPrefabContainerBundle : MonoBehaviour {

    public static CarsPrefabContainerBundle instance;
    [SerializeField]
    public bool lockedBuild;
    [SerializeField]
    public bool deleteData;
    public GameObject[] allCars;
    // Use this for initialization
    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {

    }
}
