/*
 * Builds an endless-runner track from pooled prefabs: NewPlatform spawns platform pieces from a
 * name queue, and the PlacePattern coroutine fills those pieces with obstacles, buses, rafts,
 * items and coins. NewPlatform refills its queue with random groups until at least 500 units of
 * length are queued, then always adds two tunnel pieces. PlacePattern steps along z one pattern
 * unit at a time and asks GetPlatformRowData for a three-lane row from obstacleQueue, whose key
 * follows the pattern type, a tunnel piece or the runner's gold-pocket state. Each placed row is
 * recorded as a PlatformObject in ascending z, which GetPlatformObject, GetPlatformObjectAndNext
 * and Dispose rely on. NewPlatform writes the tunnel's open gate index into tunnerOpenDoor, and
 * GetPlatformRowData reads it, so a tunnel piece must be spawned before its pattern is read. Init
 * clears all queues and records and restarts placement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using tangent.tomrun.data;

/// <summary>
/// A MonoBehaviour, because placement and the special coin patterns run as coroutines on this
/// component, and Init stops every one of them with StopAllCoroutines.
/// </summary>
public class PlatformBuilder : MonoBehaviour {
    /// <summary>
    /// Record of one placed pattern row: m_z is the row's start z, and m_objectsName and m_objs are
    /// indexed by lane 0..2, which maps to x = -1, 0, 1. In the shown code m_objs only receives
    /// buses, from SetBus.
    /// </summary>
    public class PlatformObject
    {
        public float m_z;
        public string[] m_objectsName;
        public TomInGameObject[] m_objs;
    }

    /// <summary>
    /// Names of platform prefabs waiting to be spawned, front first; after Init the first entry is
    /// "start", and NewPlatform refills the queue only when it is empty.
    /// </summary>
    private readonly Queue<string> m_platformQueue           = new Queue<string>();
    /// <summary>
    /// Kept in ascending m_z because PlacePattern only ever appends with a growing posZ; lookups
    /// stop at the first match and Dispose trims from the front.
    /// </summary>
    private readonly List<PlatformObject> m_platformObjects = new List<PlatformObject>();
    
    /// <summary>
    /// Z spacing between coins on a jump arc (PlaceJumpCoins), which is tighter than the
    /// straight-run spacing below.
    /// </summary>
    public static readonly float coinGapJump = 1.5f;
    /// <summary>
    /// Z spacing for straight coin runs; DispenseSpecialCoinPattern also builds its jetpack segment
    /// lengths from it.
    /// </summary>
    public static readonly float coinGap     = 3.0f;
    
    
    /// <summary>
    /// Uses an "as" cast, so it yields null when the manager instance is not a TomInGameManager.
    /// </summary>
    private TomInGameManager ingameManager {
        get { return InGameManager.Instance as TomInGameManager; }
    }
    
    /// <summary>
    /// Linear scan returning the first row whose start z is at or ahead of z. For example, with
    /// rows at 0, 10 and 20, z = 12 returns the row at 20 and z = 25 returns null.
    /// </summary>
    public PlatformObject GetPlatformObject(float z)
    {
        for (int i = 0; i < m_platformObjects.Count; ++i)
        {
            var obj = m_platformObjects[i];

            if (z <= obj.m_z)
            {
                return obj;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Same search as GetPlatformObject, but it also snaps z to the found row's m_z and returns the
    /// row after it. If no row qualifies, z stays unchanged, next stays null and platformObject is
    /// left at the last row scanned, or null when the list is empty.
    /// </summary>
    public void GetPlatformObjectAndNext(ref float z, out PlatformObject platformObject, out PlatformObject next)
    {
        platformObject = null;
        next = null;

        for (int i = 0; i < m_platformObjects.Count; ++i)
        {
            platformObject = m_platformObjects[i];

            if (z <= platformObject.m_z)
            {
                z = platformObject.m_z;
                // The row after the match, or null when the match is the last recorded row.
                next = i >= (m_platformObjects.Count - 1) ? null : m_platformObjects[i + 1];
                break;
            }
        }
    }
    
    /// <summary>
    /// Resets the builder for a new run. Coroutines are stopped first so that an older PlacePattern
    /// cannot add rows to the lists while they are being cleared.
    /// </summary>
    public void Init(bool ingameStart)
    {
        StopAllCoroutines();

        m_platformObjects.Clear();
        m_platformQueue.Clear();
        // The "start" piece is therefore always the first platform spawned after a reset.
        m_platformQueue.Enqueue("start");
        
        // Emptying the row queue makes the next GetPlatformRowData load a fresh pattern.
        obstacleQueue.Clear();

        // With false, NewPlatform can still spawn pieces, but no rows are placed on them until
        // Init is called again with true.
        if (ingameStart)
        {
            StartCoroutine(PlacePattern());
        }
    }

    /// <summary>
    /// One selectable run of platforms: a repeat count is drawn from min..max inclusive, each
    /// repeat picks one name from platforms, and each repeat adds length to the queued total.
    /// </summary>
    struct PlatformGroup
    {
        public string[] platforms;
        public int maxRepeatCount;
        public int minRepeatCount;
        public float length;
    }

    /// <summary>
    /// Returns null outside play mode. Otherwise it spawns the next queued piece, registers it with
    /// DynamicPlatform and returns it.
    /// </summary>
    public PlatformNode NewPlatform(Vector3 pos)
    {
        PlatformNode n = null;

        if (Application.isPlaying)
        {
            string platformName = string.Empty;
            // The batch below is built only when the queue is empty, so a batch is always fully
            // used before the next one is drawn.
            if (m_platformQueue.Count == 0)
            {
                PlatformGroup[] groups = new PlatformGroup[]
                {
                    new PlatformGroup
                    {
                        minRepeatCount = 10, maxRepeatCount 	= 15, 
                        platforms = new string[]{ "forest_ground 1", "forest_ground 2", "forest_ground 3" },
                        length = 40.0f
                    },
                        new PlatformGroup
                    { 
                        minRepeatCount = 1, maxRepeatCount 	= 1, 
                        platforms = new string[]{ "cave" },
                        length = 200.0f
                    },
                    new PlatformGroup
                    {
                        minRepeatCount = 1, maxRepeatCount 	= 1, 
                        platforms = new string[]{ "ground_curved" },
                        length = 40.0f
                    },
                    new PlatformGroup
                    {
                        minRepeatCount = 10, maxRepeatCount = 15,
                        platforms = new string[]{ "ground_main_bisket 1", "ground_main_bisket 2", "ground_main_bisket 3" },
                        length = 40.0f
                    },
                    new PlatformGroup
                    {
                        minRepeatCount = 10, maxRepeatCount = 15,
                        platforms = new string[]{ "ground_main_Cheese 1", "ground_main_Cheese 2", "ground_main_Cheese 3" },
                        length = 40.0f
                    },
                    new PlatformGroup
                    {
                        minRepeatCount = 10, maxRepeatCount = 15,
                        platforms = new string[]{ "ground_main_pinkcake 1", "ground_main_pinkcake 2", "ground_main_pinkcake 3" },
                        length = 40.0f
                    },
                    new PlatformGroup
                    {
                        minRepeatCount = 10, maxRepeatCount = 15,
                        platforms = new string[]{ "ground_main_RollCake 1", "ground_main_RollCake 2", "ground_main_RollCake 3" },
                        length = 40.0f
                    },
                    new PlatformGroup
                    {
                        minRepeatCount = 10, maxRepeatCount = 15,
                        platforms = new string[]{ "pudding_ground 1", "pudding_ground 2", "pudding_ground 3" },
                        length = 40.0f
                    },
                    new PlatformGroup
                    {
                        minRepeatCount = 1, maxRepeatCount = 1,
                        platforms = new string[]{ "ground_main_type_B" },
                        length = 40.0f
                    },
                    new PlatformGroup
                    {
                        minRepeatCount = 1, maxRepeatCount = 1,
                        platforms = new string[]{ "ground_main_type_B2" },
                        length = 40.0f
                    },
                    new PlatformGroup
                    {
                        minRepeatCount     = 1, maxRepeatCount = 1,
                        platforms = new string[]{ "ground_main_type_C" }, 
                        length = 40.0f    
                    },
                    new PlatformGroup
                    {
                        minRepeatCount = 6, maxRepeatCount = 6,
                        platforms = new string[]{ "ground_main_type_C2" }, 
                        length = 40.0f  
                    }
                };

                // Whole groups are added until the total reaches 500. For example, a forest group
                // drawn with 12 repeats adds 480, which is still under 500, so another group is
                // drawn; "cave" alone adds 200. The integer Random.Range excludes its upper bound,
                // so maxRepeatCount + 1 makes the maximum count reachable.
                float l = 0.0f;
                do {
                    PlatformGroup selectedGroup = groups[Random.Range(0, groups.Length)];
                    int repeatCount = Random.Range(selectedGroup.minRepeatCount, selectedGroup.maxRepeatCount + 1);

                    for (int i = 0; i < repeatCount; ++i)
                    {
                        // Each repeat picks its variant independently, so a ten-piece run can mix
                        // all three names of the group.
                        platformName = selectedGroup.platforms[Random.Range(0, selectedGroup.platforms.Length)];
                        l += selectedGroup.length;
                        m_platformQueue.Enqueue(platformName);
                    }
                } while (l < 500.0f);

                // Every batch ends with these two tunnel pieces, the names that
                // IsTunnelStartPlatform recognises, so their own patterns are used on them.
                m_platformQueue.Enqueue("tunnel_mini 1");
                m_platformQueue.Enqueue("tunnel_mini");
            }

            string nextPlatformName = m_platformQueue.Dequeue();

            // The piece is taken from the shared pool by name, activated, and only then optimised.
            n = DynamicPlatform.Instance.defaultPool.Spawn(nextPlatformName).GetComponent<PlatformNode>();
            n.gameObject.SetActive(true);
            n.Optimize();

            // Only pieces carrying a gate controller are tunnels here. The gate is initialised at
            // the spawn position, and its open lane index is kept for the gold-pocket choice in
            // GetPlatformRowData.
            TunnelGatesControler tunnelGate = n.GetComponent<TunnelGatesControler>();
            if(tunnelGate != null)
            {
                tunnelGate.Init(pos);
                
                tunnerOpenDoor = tunnelGate.openGateIndex;
            }

            // The pooled instance is renamed to the queue name, because IsTunnelStartPlatform and
            // the tunnel pattern key both compare against n.name.
            n.name = nextPlatformName;
            // Registering the piece makes it visible to TheLatest and GetNode, which the placement
            // coroutines poll.
            DynamicPlatform.Instance.Add(n);
        }
        return n;
    }

	/// <summary>
	/// Spawns the prefab named by the item data and attaches it. With null data or an empty prefab
	/// name nothing is spawned and null is returned; a null parent falls back to the latest
	/// platform.
	/// </summary>
	public Transform AddItem(PatternItemData pItemData, Vector3 pPos, TomInGameObject.TYPE type, Transform p, bool isChildCoin = false)
	{
		Transform obj = null;

        string itemName = string.Empty;
        if(pItemData != null)
        {
            itemName = pItemData.prefabName;
        }
        
        if (!string.IsNullOrEmpty(itemName))
        {
            obj = DynamicPlatform.Instance.defaultPool.Spawn(itemName);
        }

		if(obj != null)
		{
			AddToPlatform(obj, p != null ? p : DynamicPlatform.Instance.TheLatest().transform, pPos, isChildCoin);
		}

		return obj;
	}

	/// <summary>
	/// Parents obj under p before positioning it with UpdateTransform. For child coins the local
	/// position is then set directly to pos, which overrides that positioning.
	/// </summary>
	void AddToPlatform(Transform obj, Transform p, Vector3 pos, bool isChildCoin, bool yIsUp = true)
	{
		obj.parent = p;

		TomInGameObject.UpdateTransform(obj, pos, yIsUp);

		if(isChildCoin)
		{
			obj.localPosition = pos;
		}

		// 통합아이템일 경우 초기화 호출, 존재 z 행렬에 등록.
		TomInGameItem item = obj.GetComponent<TomInGameItem>();
		// Item components are initialised with ten times the z, so for example z = 12.5 passes
		// 125.
		if(item)
		{
			item.Init(pos.z * 10.0f);
		}
	}

    /// <summary>
    /// Chooses which pattern supplies the next row and returns it, with the following row in
    /// nextRow or null. The queue is cleared whenever the key changes (gold pocket, a new pattern
    /// type or a tunnel piece), so the new pattern takes effect on the very next row.
    /// </summary>
    private PlatformDataLoader.Row GetPlatformRowData(PlatformNode p, bool justChanged, out PlatformDataLoader.Row nextRow) 
    {
        string key = DynamicPlatform.Instance.m_PatternType.ToString();
        bool isTunnelStartPlatform = IsTunnelStartPlatform(p);

        PlatformDataLoader.Row row = null;

        // While the runner is in a gold pocket the queue is cleared on every call, so each row is
        // reloaded from the "GoldPocket" pattern and the same row, the last in its array, is
        // returned every time.
        if(ingameManager.m_runner.IsGoldPocket)
        {
            obstacleQueue.Clear();
            key = "GoldPocket";
        }
        else
        {
            if (DynamicPlatform.Instance.m_PatternType != DynamicPlatform.Instance.m_PrevPatternType)
            {
                // The previous type is updated here so the reset happens once per type change, not
                // on every row.
                DynamicPlatform.Instance.m_PrevPatternType = DynamicPlatform.Instance.m_PatternType;
                key = DynamicPlatform.Instance.m_PatternType.ToString();
                obstacleQueue.Clear();
            }

            if(isTunnelStartPlatform)
            {
                // Tunnel pieces use their own name as the pattern key, for example "tunnel_mini",
                // and drop any rows left over from the previous pattern.
                key = p.name;
                obstacleQueue.Clear();
            }
        }

        if (obstacleQueue.Count == 0 && PlatformDataLoader.Instance != null) 
        {
            PlatformDataLoader.Row[] rows;

            if(isTunnelStartPlatform)
            {
                rows = PlatformDataLoader.Instance.GetPattern(key);

                // With probability goldPocketPercent, the tunnel pattern's first row is rewritten
                // so that only the open-gate lane holds "GoldPocket": 0 selects lane 0, 1 selects
                // lane 1 and any other value selects lane 2.
                if (Util.CheckProbability(TomInGameConfig.config.goldPocketPercent))
                {
                    if (tunnerOpenDoor == 0)
                    {
                        rows[0].path0 = "GoldPocket";
                        rows[0].path1 = string.Empty;
                        rows[0].path2 = string.Empty;
                    }
                    else if (tunnerOpenDoor == 1)
                    {
                        rows[0].path0 = string.Empty;
                        rows[0].path1 = "GoldPocket";
                        rows[0].path2 = string.Empty;
                    }
                    else
                    {
                        rows[0].path0 = string.Empty;
                        rows[0].path1 = string.Empty;
                        rows[0].path2 = "GoldPocket";
                    }
                }
            }
            else
            {
                rows = PlatformDataLoader.Instance.GetPattern(key);

                // Only non-tunnel keys fall back to a random normal pattern when no pattern is
                // found for the key.
                if (rows == null) 
                {
                    rows = PlatformDataLoader.Instance.GetRandomNormalPattern();
                }
            }
            
            // Rows are enqueued in reverse, so the last row of the array is dequeued first and
            // rows[0], including any gold-pocket rewrite, comes out last.
            for (int i = rows.Length - 1; i >= 0; --i) 
            {
                obstacleQueue.Enqueue(rows[i]);
            }
        }

        row = obstacleQueue.Dequeue();

        // The Start pattern is played once and is then replaced by VeryEasy; the next call sees
        // the type change and loads that pattern.
        if (DynamicPlatform.Instance.m_PatternType == DynamicPlatform.PatternType.Start && obstacleQueue.Count == 0) 
        {
            DynamicPlatform.Instance.m_PatternType = DynamicPlatform.PatternType.VeryEasy;
        }

        if (obstacleQueue.Count > 0) 
        {
            // Peeking leaves the next row in the queue, so the caller can shape coins for it
            // without consuming it.
            nextRow = obstacleQueue.Peek();
        }
        else 
        {
            nextRow = null;
        }

        return row;
    }
    
    public bool IsTunnelStartPlatform(PlatformNode p)
    {
        // Matches exactly the two tunnel names that NewPlatform appends to every batch.
        return System.Array.Exists(new string[]{"tunnel_mini 1", "tunnel_mini"}, platformName => platformName == p.name);
    }

    /// <summary>
    /// Waits one frame at a time until the newest platform reaches past pos.z, then parents the
    /// item to that platform, so items placed ahead of the track wait for the piece under them.
    /// </summary>
    IEnumerator AddItem(PatternItemData pItemData, Vector3 pos, TomInGameObject.TYPE type)
    {
        PlatformNode n = DynamicPlatform.Instance.TheLatest();

        while (n.GetMax().z <= pos.z)
        {
            yield return 0;
            n = DynamicPlatform.Instance.TheLatest();
        }

        AddItem(pItemData, pos, type, n.transform);
    }


    float GetJetpackEndingZ(TomRunnerController runner)
    {
        // Remaining jetpack time multiplied by move speed, ahead of the runner's platform z. For
        // example, 2 s left at speed 20 with the runner at 300 gives 340.
        float distanceToEnd = runner.moveSpeed * (jetpackEndingTime - Time.time);

        return runner.GetPlatformPos().z + distanceToEnd;
    }

    /// <summary>
    /// Moves the jetpack end time; the jetpack coin loop re-reads the end at every segment, so the
    /// coin trail lengthens or shortens with it.
    /// </summary>
    public void UpdateJetpackDuration(float remains)
    {
        jetpackEndingTime = Time.time + remains;
    }

    /// <summary>
    /// Lays coins for a power-up. Jetpack coins weave between lanes at jetpack height until the
    /// predicted end of the flight. Spring coins fill all three lanes along the ground until a z
    /// with no land is found, where a bonus item set is placed instead.
    /// </summary>
    IEnumerator DispenseSpecialCoinPattern(Vector3 startingPoint, TomInGameObject.TYPE type, float duration, Transform parent)
    {
        PatternItemData pItemData = PatternItemDataManager.Instance.GetPatternItemData(TomInGameObject.TYPE.Coin.ToString());

        // The runner is read once, so later changes to the manager's runner are not seen by this
        // coroutine.
        TomRunnerController runner = ingameManager.m_runner;

        switch (type)
        {
            case TomInGameObject.TYPE.Jetpack:
                {    
                    float obstacleDistance = runner.GetSpeed(startingPoint.z) * duration;
                    Vector3 coinPos = startingPoint;

                    jetpackStartingZ = startingPoint.z;
                    jetpackEndingTime = Time.time + duration;
                    
                    // 코인을 끝까지 등록
                    coinPos.y = TomInGameConfig.config.jetpackJumpHeight;
                    // The integer overload excludes 2, so the starting lane is -1, 0 or 1.
                    coinPos.x = Random.Range(-1, 2);                // -1 ~ 1 사이 로 초기화.
                    
                    float targetLineX = coinPos.x;
                    float currentLineX = coinPos.x;
                    float growthRate = 1.0f;
                    // The first jetpack coin is placed 50 units past the starting point.
                    float growthZ = 50.0f;

                    int index = 0;

                    float endingZ;
                    // The end is recomputed before each segment, because time passes while earlier
                    // coins wait for their platforms.
                    while (growthZ < (endingZ = GetJetpackEndingZ(runner)))
                    {
                        // A segment is 12 × 2, 3 or 4, that is 24, 36 or 48 units; with coins
                        // every 3 units that gives 8, 12 or 16 coin positions.
                        float segmentInterval = PlatformBuilder.coinGap * 4.0f * Random.Range(2, 5);
                        float w = 0;

                        while (w < segmentInterval)
                        {
                            // z 를 코인 간격 + 성장치 만큼 증가 시킴.
                            coinPos.z = growthZ + w + startingPoint.z;

                            // 코인
                            if(coinPos.z < endingZ)
                            {
                                // 1번째 코인은 2번째 코인의 1/2 지점에서 시작
                                if(w == 0f)
                                {
                                    // The first coin of a segment sits halfway between the old and
                                    // new lane, for example at 0.5 when moving from 0 to 1, to
                                    // smooth the lane change.
                                    coinPos.x = (currentLineX + targetLineX) * 0.5f;
                                }
                                else
                                {
                                    coinPos.x = currentLineX;
                                }

                                // 코인 하나 추가
                                yield return StartCoroutine(AddItem(pItemData, coinPos, TomInGameObject.TYPE.Coin));
                                ++index;
                            }

                            w += PlatformBuilder.coinGap;
                        }
                        
                        // 발생을 시작한 위치가 변경 (좌/우로 1씩 증가)
                        currentLineX = targetLineX;

                        // The target lane bounces off the DynamicPlatform edges and otherwise
                        // moves one lane left or right with equal chance.
                        if (targetLineX <= DynamicPlatform.minLineX)
                        {
                            ++targetLineX;
                        }
                        else if(targetLineX >= DynamicPlatform.maxLineX)
                        {
                            --targetLineX;
                        }
                        else
                        {
                            targetLineX += Util.CheckProbability(50) ? -1f : +1f;
                        }

                        // 생성할 Z 위치 증가
                        growthZ += segmentInterval;
                    }
                }
                break;

            case TomInGameObject.TYPE.Spring:
                {
                    // Spring coins start 10 units ahead and continue every coinGap up to 1000
                    // units, unless land runs out first.
                    Vector3 coinPos = startingPoint;

                    // 높이는 고정
                    coinPos.y = TomInGameConfig.config.jetpackJumpHeight;

                    float z = 10.0f; 
                    while(z < 1000f) 
                    {
                        coinPos.z = z + startingPoint.z;

                        float y = 0;
                        PlatformNode node = DynamicPlatform.Instance.TheLatest();

                        // When the newest platform does not yet reach this z, the coroutine waits
                        // a frame and retries the same z; continue skips the z increment.
                        if (node.GetMax().z < coinPos.z)
                        {
                            yield return null;
                            continue;
                        }
                        else
                        {
                            // Coins are placed 1 unit above the sampled ground height, in all
                            // three lanes, whenever land exists at this z.
                            bool hasLand = runner.GetNextPositionHeight(coinPos.z, out y);
                            // raycast 하여 해당 위치의 Z 라인에 있는 위치의 Y 값을 조회
                            coinPos.y = y + 1.0f;
            
                            // 해당 Z 라인의 코인 시퀀스 생성
                            for (coinPos.x = -1f; coinPos.x <= 1.0f; ++coinPos.x)
                            {
                                if(hasLand)
                                {
                                    AddItem(pItemData, coinPos, TomInGameObject.TYPE.Coin, parent);
                                }
                            }

                            // The first z without land ends the run with a bonus item set at that
                            // point.
                            if(!hasLand)
                            {
                                AddBonusItemSet(coinPos, type, parent);
                                break;
                            }
                        }
                        z += PlatformBuilder.coinGap;
                    }
                }
                break;
        }

        yield return null;
    }

    /// <summary>
    /// Places one item per lane at x = -1, 0 and 1. After a jetpack, three distinct items are drawn
    /// from the four types by removing each pick. Otherwise each lane has a 30% chance, and a
    /// picked slot is overwritten with Coin, so a later lane drawing that slot spawns coin data
    /// instead.
    /// </summary>
    void AddBonusItemSet(Vector3 pos, TomInGameObject.TYPE itemType, Transform parent)
    {
        if(itemType == TomInGameObject.TYPE.Jetpack)
        {
            List<TomInGameObject.TYPE> itemTypes = new List<TomInGameObject.TYPE>
            {  
                TomInGameObject.TYPE.Magnet, TomInGameObject.TYPE.Shoes, TomInGameObject.TYPE.BigCoin, TomInGameObject.TYPE.DoubleScore   
            };

            for(pos.x = -1f; pos.x <= 1f; ++pos.x)
            {
                int tempIndex = Random.Range(0, itemTypes.Count);
                TomInGameObject.TYPE t = itemTypes[tempIndex];
                AddItem(PatternItemDataManager.Instance.GetPatternItemData(t.ToString()), pos, itemTypes[tempIndex], parent);
                itemTypes.RemoveAt(tempIndex);
            }
        }
        else
        {
            TomInGameObject.TYPE[] itemTypes = new TomInGameObject.TYPE[]
            {
                TomInGameObject.TYPE.Jetpack, TomInGameObject.TYPE.Magnet, TomInGameObject.TYPE.Shoes, TomInGameObject.TYPE.BigCoin, TomInGameObject.TYPE.DoubleScore
            };

            for(pos.x = -1f; pos.x <= 1f; ++pos.x)
            {
                if(Util.CheckProbability(30))
                {
                    int tempIndex = Random.Range(0, itemTypes.Length);
                    TomInGameObject.TYPE t = itemTypes[tempIndex];
                    AddItem(PatternItemDataManager.Instance.GetPatternItemData(t.ToString()), pos, itemTypes[tempIndex], parent);
                    itemTypes[tempIndex] = TomInGameObject.TYPE.Coin;
                }
            }
        }
    }
    
    /// <summary>
    /// Drops recorded rows that start before z, working from the front and stopping at the first
    /// row at or past z; this works only because the list is ascending.
    /// </summary>
    public void Dispose(float z)
    {
        while(m_platformObjects.Count > 0)
        {
            PlatformObject obj = m_platformObjects[0];

            if(obj.m_z < z)
            {
                m_platformObjects.RemoveAt(0);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Places coins at height 1 every 2.5 units from obstacleZ up to half the jump length. For
    /// example, a jump length of 10 gives coins at +0 and +2.5, since +5 is not below 5. Each coin
    /// waits for its platform through the coroutine AddItem.
    /// </summary>
    void AddCoin(PatternItemData pItemData, Vector3 coinPos, float jumpLength, float obstacleZ)
    {
        coinPos.z = obstacleZ;

        while (coinPos.z < obstacleZ + (jumpLength * 0.5f))
        {
            coinPos.y = 1.0f;
            StartCoroutine(AddItem(pItemData, coinPos, TomInGameObject.TYPE.Coin));
            coinPos.z += 2.5f;
        }
    }

    /// <summary>
    /// Endless placement loop. Whenever a platform covers posZ, it takes one row from
    /// GetPlatformRowData, records it, spawns each lane's content, then advances posZ by one
    /// pattern unit. It waits a frame whenever no covering platform exists yet.
    /// </summary>
    IEnumerator PlacePattern()
    {
        // 버스 정보 - 근데 이렇게 복잡하게 장애물 정보가 연속으로 들어와서 흔적을 남기면서 끊어져 들어오는것이 아니라, 일정 간격으로 획일화 된 플랫폼 정보가 들어온다면 좀더 효율적일 것 같다는 생각.
        Bus[] lastBus = new Bus[3];
        // Per-lane flags, cleared when placement moves onto a new platform and set for lanes
        // holding "Slope".
        bool[] justChangedInObstacles = new bool[3];

        // posZ only ever grows within one run; Init starts a new coroutine from 0.
        float posZ = 0.0f;

        PlatformNode prev = null;
        PlatformNode cur = null;

        while (true)
        {
            prev = cur;
            cur = DynamicPlatform.Instance.GetNode(new Vector3(0f, 0f, posZ));

            // Waits while no node is found at posZ, or while posZ lies at or beyond the end of the
            // found node.
            if (cur == null ||  posZ >= cur.GetMax().z)
            {
                yield return null;
            }
            else
            {
                // 패턴은 간격 값을 가지는 문자열 묶음
                bool justChanged = prev != cur;

                // A platform change is detected by comparing the node found now with the one from
                // the previous pass.
                if (justChanged)
                {
                    for (int i = 0; i < justChangedInObstacles.Length; ++i)
                    {
                        justChangedInObstacles[i] = false;
                    }
                }

                // GetPlatformRowData
                PlatformDataLoader.Row nextRow;
                PlatformDataLoader.Row row = GetPlatformRowData(cur, justChanged, out nextRow);

                // Lane i of the row is placed at x = i - 1.
                string[] pattern		 = { row.path0, row.path1, row.path2 };
                // The next row's lanes, used to shape coins ahead of a jump obstacle.
                string[] nextPattern 	 = { nextRow == null ? null : nextRow.path0, nextRow == null ? null : nextRow.path1, nextRow == null ? null : nextRow.path2 };
               
                // The row is recorded before spawning so that SetBus can store each lane's bus in
                // m_objs.
                var obj = new PlatformObject { m_z = posZ, m_objectsName = pattern };
                obj.m_objs = new TomInGameObject[3];
                m_platformObjects.Add(obj);

                // 계단 아이템은 슬로프에서 사용 이므로, 구별을 위해서
                for(int i = 0; i < obj.m_objectsName.Length; ++i)
                {
                    if(obj.m_objectsName[i] == "Slope")
                    {
                        justChangedInObstacles[i] = true;
                    }
                }

                for(int i = 0; i < pattern.Length; ++i)
                {
                    Vector3 pos = new Vector3(i - 1, 0f, posZ);
                    string objectName = pattern[i];
                    TomInGameObject.TYPE type = TomInGameObject.TYPE.None;

                    // Item data is looked up by the full lane string, and a nonzero posY overrides
                    // the default height of 0.
                    PatternItemData pItemData = PatternItemDataManager.Instance.GetPatternItemData(objectName);
                    if(pItemData != null)
                    {
                        type = pItemData.type;
                        if(pItemData.posY != 0.0f)
                        {
                            pos.y = pItemData.posY;
                        }
                    }

                    string prefix = objectName;
                    if(!string.IsNullOrEmpty(prefix))
                    {
                        // The prefix is the text before the first underscore, so "B_c" is handled
                        // as "B" while SetBus receives both parts. Null or empty lanes match no
                        // case.
                        prefix = objectName.Split('_')[0];
                    }

                    if(prefix != null)
                    {
                        switch(prefix)
                        {
                        case "Coin":
                            Vector3 coinPos= new Vector3(0.0f, 1.0f, pos.z);
                            coinPos.x = pos.x;

                            if(nextRow != null)
                            {
                                string p = nextPattern[i];
                                // A "JO" lane in the next row turns these coins into a jump arc;
                                // every other case gets a straight run of half a jump length.
                                if(p == "JO")
                                {
                                    coinPos.y = 1.0f;
                                    PlaceJumpCoins(ref coinPos, false);
                                }
                                else if(p == "SO" || p== "SO2")
                                {
                                    AddCoin(pItemData, coinPos, GetJumpLength(posZ), posZ);
                                }
                                else
                                {
                                    AddCoin(pItemData, coinPos, GetJumpLength(posZ), posZ);
                                }
                            }
                            else
                            {
                                AddCoin(pItemData, coinPos, GetJumpLength(posZ), posZ);
                            }
                            break;
            
                        case "B":
                        case "B2":
                        case "BS":
                        case "SB":
                            // Buses and rafts are spawned here, so type is reset to keep the
                            // generic spawn below from placing them a second time.
                            type = TomInGameObject.TYPE.None;
                            SetBus(cur.transform, pattern[i].Split('_'), ref lastBus, i, pos, obj);
                            break;

                        case "r":
                        case "R":
                            {
                                type = TomInGameObject.TYPE.None;

                                // Rafts are spawned under the current platform; dir is 1.0 for "R"
                                // and 0.0 for "r".
                                Transform parent = DynamicPlatform.Instance.defaultPool.Spawn("Raft");
                                parent.parent = cur.transform;
                                
                                Bus bus = parent.GetComponent<Bus>();
                                
                                bool hasBridge = pattern[i] == "R";
                                float dir = 0.0f;
                                if(hasBridge)
                                {
                                    dir = pattern[i] == "R2" ? 1.5f : 1.0f;
                                }
                                else
                                {
                                    dir = 0.0f; 
                                }
                                
                                bus.Init(pos, dir, "Raft", false);
                                break;
                            }

                        case "Item":
                            {
                                List<TomInGameObject.TYPE> itemTypes = new List<TomInGameObject.TYPE>
                                {   
                                    TomInGameObject.TYPE.Jetpack
                                };

                                // Items float at height 1; the type is drawn at random from the
                                // list, which here holds only Jetpack.
                                pos.y = 1f;

                                type = pattern[i] != null && pattern[i].StartsWith("Item") ? itemTypes[Random.Range(0, itemTypes.Count)] : TomInGameObject.TYPE.None;

                                if(type == TomInGameObject.TYPE.Spring)
                                {
                                    pos.y = 0f;
                                }
                            }
                            break;
                        }
                    }

                    // Coins are fully handled in the switch above, and a daily item is skipped
                    // once the current mission has succeeded.
                    if(type == TomInGameObject.TYPE.Coin)
                    {
                    }
                    //  미션이 실패하면 보이고 한번 성공하면 안보이게 
                    else if(type == TomInGameObject.TYPE.DailyItem && DailyMissionDataManager.Instance.CurrentMissionSuccess)
                    {
                        // 이미 완료한 일일 미션 아이템
                    }
                    else if(type != TomInGameObject.TYPE.None) 
                    {
                        // Generic spawn for every remaining type, parented to the current
                        // platform.
                        Transform parent = AddItem(pItemData, pos, type, cur.transform);
                        if (type == TomInGameObject.TYPE.LongBench)
                        {
                            // Bench coins are placed at local z -3, 0 and 3, at height 3, as
                            // children of the bench.
                            for(float offset = -3.0f; offset < 3.5f; offset += coinGap) // -3 ~ 3
                            {
                                Transform c = DynamicPlatform.Instance.defaultPool.Spawn("Coin");
                                c.parent = parent;
                                c.localPosition = new Vector3(0.0f, 3.0f, offset);
                            } 
                        }

                        if(type == TomInGameObject.TYPE.LongBenchJumpCoin)
                        {
                            // The arc starts 5 units before the bench, at height 2 relative to it.
                            Vector3 startPos = new Vector3(0.0f, 2.0f, -5.0f);
                            PlaceJumpCoins(ref startPos, false, parent);
                        }

                        if(type == TomInGameObject.TYPE.DailyItem)
                        {
                            // The letter is set on the spawned item's alphabet component.
                            parent.GetComponent<TomInGameItemAlphabet>().SetLetter(ingameManager.GetDailyItemLetter());
                        }
                    }
                }

                posZ += TomInGameConfig.config.patternUnitSize;
            }
        }
    }

    /// <summary>
    /// Spawns the vehicles for one lane. "B", "B2" and "SB" place two buses per lane, with
    /// direction 2 for "B2" and 1 for the others; "BS" places one static bus with direction 0. A
    /// bus is linked to the lane's previous one when that bus's target z plus 0.7 car lengths
    /// (buses) or 1.5 car lengths (static) is past pos.z. An optional second part of the name adds
    /// coins on top.
    /// </summary>
    public void SetBus(Transform t, string[] pName, ref Bus[] lastBus, int x, Vector3 pos, PlatformObject platformObject)
    {
        float pDir = 0.0f;
        int busCountPerLane = 1;                    // 한 트랙에 놓일 수 있는 버스 개수.
        bool isBus = pName[0] == "B" || pName[0] == "B2" || pName[0] == "SB";
                                
        if(isBus)
        {
            pDir = (pName[0] == "B2") ? 2.0f : 1.0f;
            busCountPerLane = 2;
        }
        else
        {
            pDir = 0.0f; 
        }
                                    
        bool hasBanner = pName[0] == "SB";

        for(int i = 0; i < busCountPerLane; ++i)
        {
            Transform parent = null;
            Bus bus = null;

            // 어떤종류의 버스를 놓을지 결정
            string busType;

            // 버스 줄 어느 라인 인가
            // 버스의 옆전이 직전에 스폰된 버스의 옆전보다 수치가 낮거나 같은 위치
            // 위치의 차이는 버스 옆전 길이 * ( 1.5 or 0.7 ) 
            float distance = isBus ? Bus.carLength * 0.7f : Bus.carLength * 1.5f;
            if(lastBus[x] != null)
            {
                Vector3 tp = lastBus[x].GetTargetPosition();
                if (tp.z + distance > pos.z)
                {
                    // 직전 버스 사용
                    bus = lastBus[x];
                }
            }

            bool randomHeight;
            // A static bus continues the type of the bus it links to; otherwise one of the two
            // static types is chosen with equal chance.
            if (pName[0] == "BS")
            {
                if (bus != null)
                {
                    // 직전 버스 사용
                    busType = bus.GetBusType();
                }
                else
                {
                    busType = (Util.CheckProbability(50) == true) ? "BusStatic" : "BusStatic2";
                }

                randomHeight = true;
            }
            else if (hasBanner)
            {
                // With a banner, the first bus of a chain is a head bus and the following linked
                // ones are plain buses.
                if (bus == null)
                {
                    busType = "BusHead";
                }
                else
                {
                    busType = "Bus";
                }

                randomHeight = true;
            }
            else
            {
                busType = "Bus.Old";
                randomHeight = true;
            }
            
            parent = DynamicPlatform.Instance.defaultPool.Spawn(busType);
            parent.parent = t;
            
            Bus b = parent.GetComponent<Bus>();
            // The i-th bus is offset by i × patternUnitSize / busCountPerLane; for example, with a
            // unit of 10 the two buses start at z and z + 5.
            b.Init(pos + Vector3.forward * i * TomInGameConfig.config.patternUnitSize / busCountPerLane, pDir, busType, hasBanner);

            if(bus != null)
            {
                b.Link(bus);
            }

            // Updating lastBus here lets the second bus of this same call link to the first one
            // when it is close enough.
            lastBus[x] = b;
            platformObject.m_objs[x] = b;

            // A "Jc" suffix puts a jump arc on top of the bus, starting at roof height 5 units
            // behind it, while "c" adds the bus's own roof coins.
            if(pName.Length > 1)
            {
                if(string.Compare(pName[1], "Jc") == 0)
                {
                    Vector3 startPos = new Vector3(0.0f, Bus.carHeight, -5.0f);
                    PlaceJumpCoins(ref startPos, false, parent);
                }
                else if(string.Compare(pName[1], "c") == 0)
                {
                    // 버스 위쪽 코인 배치, 첫번째 트레인 객체에 대해서 배치
                    b.AddRoofCoins(randomHeight);
                }
            }
        }
    }

    /// <summary>
    /// Jump length in z equals the runner's jump duration multiplied by its speed at z.
    /// </summary>
    public float GetJumpLength(float z)
    {
        // 플레이어의 점프 애니메이션의 시간
        return ingameManager.m_runner.CalculateJumpDuration() * ingameManager.m_runner.GetSpeed(z);
    }

    private string[] platforms;

    /// <summary>
    /// Rows of the current pattern waiting to be placed; the front is the next row, and emptying it
    /// forces a reload.
    /// </summary>
    private Queue<PlatformDataLoader.Row> obstacleQueue = new Queue<PlatformDataLoader.Row>();
    
    /// <summary>
    /// Open gate index of the most recently spawned tunnel piece, written by NewPlatform and read
    /// when gold-pocket rows are written.
    /// </summary>
    private int tunnerOpenDoor;
    private float jetpackStartingZ = 0;
    /// <summary>
    /// Absolute Time.time at which the jetpack ends; GetJetpackEndingZ turns it into a z.
    /// </summary>
    private float jetpackEndingTime = 0;

    /// <summary>
    /// Lays coins along a parabola over half a jump length, peaking at jumpHeight in its middle.
    /// With k = h / (T/2)², y = start.y − k(dz − T/2)² + h. For example, with T = 6, coins at dz 0,
    /// 1.5, 3 and 4.5 sit at start.y, +0.75h, +h and +0.75h. startPos is then moved to the first z
    /// past the arc.
    /// </summary>
    public void PlaceJumpCoins(ref Vector3 startPos, bool half, Transform parent = null)
    {

        float totalZ = GetJumpLength(startPos.z);
        // 코인 기둥 하나가 100일 때, 2라인 동시에 점프 할 수 있기 때문에, 2의 갯수로U 나눔.
        totalZ *= 0.5f;

        Vector3 p = startPos;
        
        while(p.z < startPos.z + totalZ)
        {
            float totalHeight = TomInGameConfig.config.jumpHeight;      // 높이
            float k = totalHeight / (totalZ / 2f * (totalZ / 2f));
            p.y = startPos.y + -Mathf.Pow((p.z - startPos.z)-(totalZ * 0.5f), 2) * k + totalHeight;
            
            PatternItemData pItemData = PatternItemDataManager.Instance.GetPatternItemData(TomInGameObject.TYPE.Coin.ToString());
            // When a parent is given, coins are placed as child coins, so pos is used as their
            // local position.
            AddItem(pItemData, p, TomInGameObject.TYPE.Coin, parent, (parent != null));
            p.z += PlatformBuilder.coinGapJump;
        }

        startPos = p;
    }

    /// <summary>
    /// Public entry point for power-ups; it runs the coin pattern as a coroutine on this component,
    /// so Init stops it.
    /// </summary>
    public void AddSpecialCoinPattern(Vector3 startingPoint, TomInGameObject.TYPE type, float duration, Transform parent)
    {
        StartCoroutine(DispenseSpecialCoinPattern(startingPoint, type, duration, parent));
    }
}
