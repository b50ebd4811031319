using System;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
/// <summary>
/// Generates gameplay game objects.
/// </summary>
/// 
public class GameObjectGenerator : GameScript
{
    public Vector3 createPosition = Vector3.zero;   // The position at which a gameobject will be created
    /// <summary>
    /// For example, frequency 1 with numToCreate 3 spawns three objects per second, given group ids
    /// 0, 1 and 2.
    /// </summary>
    public float frequency = 1.0f;                  // Frequency, in seconds, an object is spawned
    public int numToCreate = 1;                     // The number of objects to create each time CreateGameObject is called
    public float spawnDelay = 3.0f;                 // Amount of time before spawning objects.
    public float initialSpawnDelay = 3.0f;           // Amount of time before the first spawn.
    /// <summary>
    /// The end check in Update runs only while m_endTime is above zero.
    /// </summary>
    public float endTime = -1.0f;                   // When endTime > 0, the generator will not spawn new objects after this amount of time
    public int objectsPerRegion = 8;                // For Bonus levels, the number of objects instatiated per checkpoint
    public ObjectType objectType = ObjectType.NormalCollectible;  // The type of object instantiated by the generator
    public enum ObjectType
    {
        NULL,
        NormalCollectible,
        BonusCollectible,
        UniqueCollectible,
        Barrier,
        ExitZone,
        Enemy,
    };

    protected GameObject gameObjectType = null;    // The Game Object Type (prefab) to be created
    public GameObject parent = null;              // The transform of the parent GameObject to which newly created objects will be attached
    protected float lastCreateTime;            // Time, in seconds, the last GameObject was created. Used to control frequency of GameObject creation   
    protected float m_startTime;
    protected float m_endTime;
    protected int spawnId = 0;
    /// <summary>
    /// 0 stops after the current sequence, a positive count allows that many more sequences, and a
    /// negative count repeats forever.
    /// </summary>
    public int loopCount = 0;                   // loopCount 
    protected int m_loopCount = 0;
    protected bool IsGenerating { get; private set; }

    protected BonusLevelPrefabChooser prefabChooser;
    protected GameObjectPoolManager poolManager;
    protected int bonusStage;

    // Use this for initialization
    protected virtual void Start()
    {
        poolManager = GameObjectPoolManager.GetPoolManager();
        this.IsGenerating = false;
        m_loopCount = this.loopCount;
        // lastCreateTime starts at zero, so the first batch is spawned as soon as this start time
        // passes.
        m_startTime = Time.time + initialSpawnDelay;
        m_endTime = (endTime > 0) ? m_startTime + endTime : 0;
        prefabChooser = this.gameObject.GetComponent<BonusLevelPrefabChooser>();
        // NULL leaves gameObjectType null, so nothing is ever spawned. Every other type needs a
        // BonusLevelPrefabChooser on this same GameObject.
        switch (objectType)
        {
            case ObjectType.NormalCollectible:
                gameObjectType = prefabChooser.normalCollectiblePrefab;
                break;
            case ObjectType.BonusCollectible:
                gameObjectType = prefabChooser.bonusCollectiblePrefab;
                break;
            case ObjectType.UniqueCollectible:
                gameObjectType = prefabChooser.uniqueCollectiblePrefab;
                break;
            case ObjectType.Barrier:
                gameObjectType = prefabChooser.barrierPrefab;
                break;
            case ObjectType.ExitZone:
                gameObjectType = prefabChooser.exitZonePrefab;
                break;
            case ObjectType.Enemy:
                gameObjectType = prefabChooser.enemyPrefab;
                break;

        }
    }

    protected virtual void ConfigureObject(GameObject obj, int groupId)
    {
        if (parent)
        {
            obj.transform.parent = parent.transform;
        }
        obj.transform.position = createPosition;
    }

    // Sequence Begin
    protected virtual void OnSequenceBegin()
    {
        this.IsGenerating = true;
    }

    // Sequence End
    protected virtual void OnSequenceEnd()
    {
        this.IsGenerating = false;
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        if (m_endTime > 0 && (Time.time > m_endTime))
        {
            OnSequenceEnd();
            // With no loops left this returns every frame, because m_endTime stays in the past, so
            // the generator stays stopped.
            if (m_loopCount == 0)
            {
                return;
            }
            else if (m_loopCount > 0)
            {
                m_loopCount = m_loopCount - 1;
            }
            // For example, spawnDelay 3 and endTime 10 at time 50 give a new sequence that spawns
            // from 53 until 63.
            m_startTime = Time.time + spawnDelay;
            m_endTime = m_startTime + endTime;
        }

        if (Time.time < m_startTime)
        {
            // wait for spawn delay
            return;
        }
        if (!this.IsGenerating)
        {
            OnSequenceBegin();
        }

        if ((Time.time - lastCreateTime) >= frequency)
        {
            lastCreateTime = Time.time;
            for (int i = 0; i < numToCreate; i++)
            {
                if (gameObjectType != null)
                {
                    GameObject obj = null;
                    // The pool is used only for prefabs registered with the manager. Other prefabs
                    // get a plain Instantiate and are never recycled.
                    if (poolManager.GetPool(gameObjectType) == null)
                    {
                        obj = GameObject.Instantiate(gameObjectType) as GameObject;
                    }
                    else
                    {
                        obj = poolManager.Instantiate(gameObjectType);
                    }

                    // A null result is logged and skipped. The loop goes on with the remaining
                    // objects in the batch.
                    if (obj == null)
                    {
                        Debug.LogWarning(gameObjectType.name + " is null. ConfigureObject will not be called.");
                    }
                    if (obj != null)
                    {
                        ConfigureObject(obj, i);
                    }

                    // The Collectable is reset after ConfigureObject has placed it, so a reused
                    // object starts fresh at its new position.
                    Collectable col = obj != null ? obj.GetComponent<Collectable>() : null;
                    if (col != null)
                    {
                        col.isScriptActive = true;
                        col.Reset();
                        // The prefab is stored because the pool manager finds a pool by its
                        // prefab, and returning the object needs that key.
                        col.prefabType = gameObjectType;
                    }
                }
            }
            spawnId++;
        }
    }
}
