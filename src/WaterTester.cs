/*
 * A Water2D subclass that ties a player boat and other colliders to the water's columns. Each
 * frame it runs the inherited update, can drive a wave at waveMaker from its screen height, and in
 * ChangeColliderY mode resizes its box collider to follow the wave. Trigger callbacks match
 * colliders by name to play sounds and disturb the surface on entry and exit; while the player
 * stays, waves are pushed ahead of or behind it. Every helper finds the surface column by scanning
 * top vertices from firstUpVertex for the smallest squared distance, then uses that vertex index
 * minus firstUpVertex as the column index.
 */
using UnityEngine;

public class WaterTester : Water2D
{
    /// <summary>
    /// Matched by name against trigger colliders; its Speed, transform and Rigidbody are read by
    /// the detection helpers.
    /// </summary>
    public BaseBoatController player;
    [Tooltip("是否会生成水")]
    public bool canSpawnWater;
    [Tooltip("是否需要检测水浪")]
    public bool needDetectWave;
    [Tooltip("是否生成汽泡浪花等效果")]
    public bool createWater;

    /// <summary>
    /// AddForce enables DetectWaterSpeed while the player stays, ChangeColliderY makes Update
    /// resize the collider, and MoveByPosition stops trigger enter and exit after the sound step.
    /// </summary>
    public FloatingType floatingType;
    public Transform waveMaker;
    public bool canMakeBigWave;
    [HideInInspector]
    public bool isMakingWave;
    /// <summary>
    /// Column displacement seen on the previous DetectWaterSpeed call; force is applied only while
    /// displacement is not falling.
    /// </summary>
    private float oldOffsetY;

    [Tooltip("")]
    public float positionOffsetL = 3;
    [Tooltip("")]
    public float positionOffsetR = 3;
    [Tooltip("移动时 是否制造浪花")]
    public bool makeMoveWave = true;
    [Tooltip("水面波动强度")]
    public float waveFactor = 1f;
    public bool canMakeSounds = true;

    /// <summary>
    /// Hides the base Update but calls it first so the inherited per-frame behavior still runs.
    /// </summary>
    public new void Update()
    {
        base.Update();

        if (waveMaker && canMakeBigWave)
        {
            // Maps waveMaker's screen height to about -1 at the bottom, 0 at the center and +1 at
            // the top; with height 1080 and y 810, (810-540)/1080*2 = 0.5.
            var offsetRatio = (Camera.main.WorldToScreenPoint(waveMaker.position).y - Screen.height / 2) / Screen.height * 2;
            // The ratio becomes the column speed; size 50 spreads it over floor(50/columnWidth)
            // columns, clamped to columns.Length-1.
            ObjectMoveOnWater(waveMaker.position, offsetRatio, 50, false);
        }

        if (floatingType == FloatingType.ChangeColliderY)
        {
            ChangeBoxColliderSizeY();
        }
    }

    public void ObjectMoveOnWater(Vector3 _position, float _speed, float _size, bool _emitParticles)
    {
        //Find closest top vertex
        float shortestSquaredDistance = float.MaxValue;
        int closestVertexIndex = 0;
        int closestVertexColumnIndex = 0;

        // Only vertices from firstUpVertex on are top-surface vertices, and they map in order onto
        // columns.
        for (int i = firstUpVertex; i < meshVertices.Length; i++)
        {
            float sqrDist = (myTransform.TransformPoint(meshVertices[i]) - _position).sqrMagnitude;
            if (sqrDist < shortestSquaredDistance)
            {
                shortestSquaredDistance = sqrDist;
                closestVertexIndex = i;
                closestVertexColumnIndex = i - firstUpVertex;
            }
        }

        //Update water column's speed
        columns[closestVertexColumnIndex].Speed += _speed;
        columns[closestVertexColumnIndex].enableSplash = true;

        // Creates waves that will surround the splash
        float columnWidth = width / waterSubdivisions;
        // With width 20 and 10 subdivisions, columnWidth is 2; a size of 0.5 gives 0, so only the
        // centre column moves, while 50 gives 25.
        int extraOffset = Mathf.Clamp(Mathf.FloorToInt(_size / columnWidth), 0, columns.Length - 1); // _size is the size of the object hitting the water		

        // Starts at 1 and stops before extraOffset: with extraOffset 3, columns at ±1 get
        // _speed/(d*2) and at ±2 get _speed/(d*3), where d is objectSizeDampening.
        for (int i = 1; i < extraOffset; ++i)
        {
            // Each side is bounds-checked separately, so a hit near an end spreads only inward.
            if (closestVertexColumnIndex + i < columns.Length)
            {
                columns[closestVertexColumnIndex + i].Speed = _speed / (objectSizeDampening * (i + 1));//adjust sizeDampening to smoothen the waves
            }
            if (closestVertexColumnIndex - i >= 0)
            {
                columns[closestVertexColumnIndex - i].Speed = _speed / (objectSizeDampening * (i + 1));
            }
        }
    }

    /// <summary>
    /// Same nearest-column lookup and decaying spread as ObjectMoveOnWater.
    /// </summary>
    public void CreateWave(Vector3 _position, float _speed, float _size, bool _emitParticles)
    {
        //Find closest top vertex
        float shortestSquaredDistance = float.MaxValue;
        int closestVertexIndex = 0;
        int closestVertexColumnIndex = 0;

        for (int i = firstUpVertex; i < meshVertices.Length; i++)
        {
            float sqrDist = (myTransform.TransformPoint(meshVertices[i]) - _position).sqrMagnitude;
            if (sqrDist < shortestSquaredDistance)
            {
                shortestSquaredDistance = sqrDist;
                closestVertexIndex = i;
                closestVertexColumnIndex = i - firstUpVertex;
            }
        }

        //Update water column's speed
        columns[closestVertexColumnIndex].Speed += _speed;
        columns[closestVertexColumnIndex].enableSplash = true;

        // Creates waves that will surround the splash
        float columnWidth = width / waterSubdivisions;
        int extraOffset = Mathf.Clamp(Mathf.FloorToInt(_size / columnWidth), 0, columns.Length - 1); // _size is the size of the object hitting the water		

        for (int i = 1; i < extraOffset; ++i)
        {
            if (closestVertexColumnIndex + i < columns.Length)
            {
                columns[closestVertexColumnIndex + i].Speed = _speed / (objectSizeDampening * (i + 1));//adjust sizeDampening to smoothen the waves
            }
            if (closestVertexColumnIndex - i >= 0)
            {
                columns[closestVertexColumnIndex - i].Speed = _speed / (objectSizeDampening * (i + 1));
            }
        }
    }

    /// <summary>
    /// Pushes the player by the displacement of its nearest column, but only when that displacement
    /// has not dropped since the last call. From 0.2 to 0.3 adds 0.3*waveFactor upward; from 0.3 to
    /// 0.1 only stores 0.1; from -0.5 to -0.3 pushes downward.
    /// </summary>
    private void DetectWaterSpeed()
    {
        float shortestSquaredDistance = float.MaxValue;
        int closestVertexIndex = 0;
        int closestVertexColumnIndex = 0;

        for (int i = firstUpVertex; i < meshVertices.Length; i++)
        {
            float sqrDist = (myTransform.TransformPoint(meshVertices[i]) - player.transform.position).sqrMagnitude;
            if (sqrDist < shortestSquaredDistance)
            {
                shortestSquaredDistance = sqrDist;
                closestVertexIndex = i;
                closestVertexColumnIndex = i - firstUpVertex;
            }
        }

        WaterColumn column = columns[closestVertexColumnIndex];
        // Positive when the column stands above its rest height.
        float offsetY = column.Height - column.TargetHeight;

        if (offsetY < oldOffsetY)
        {
            oldOffsetY = offsetY;
            return;
        }

        oldOffsetY = offsetY;
        player.GetComponent<Rigidbody>().AddForce( Vector3.up * offsetY * waveFactor);
    }

    private void DetectWaterPosition()
    {
        float shortestSquaredDistance = float.MaxValue;
        int closestVertexIndex = 0;
        int closestVertexColumnIndex = 0;

        for (int i = firstUpVertex; i < meshVertices.Length; i++)
        {
            float sqrDist = (myTransform.TransformPoint(meshVertices[i]) - player.transform.position).sqrMagnitude;
            if (sqrDist < shortestSquaredDistance)
            {
                shortestSquaredDistance = sqrDist;
                closestVertexIndex = i;
                closestVertexColumnIndex = i - firstUpVertex;
            }
        }

        WaterColumn column = columns[closestVertexColumnIndex];
        var offsetY = column.Height - column.TargetHeight;
        // Replaces only y, placing the player at -2.6 plus the displacement; x and z are kept.
        player.transform.position = new Vector3(player.transform.position.x, -2.6f + offsetY, player.transform.position.z);
    }

    /// <summary>
    /// Samples the column nearest a point x units right of the player, since vertex - player +
    /// left*x equals vertex - (player + right*x). x is Speed clamped to 0–8, so reversing boats
    /// sample at their own position.
    /// </summary>
    private void ChangeBoxColliderSizeY()
    {
        float shortestSquaredDistance = float.MaxValue;
        int closestVertexIndex = 0;
        int closestVertexColumnIndex = 0;

        for (int i = firstUpVertex; i < meshVertices.Length; i++)
        {
            var x = Mathf.Clamp(player.Speed, 0, 8);
            var v = myTransform.TransformPoint(meshVertices[i]) - player.transform.position + Vector3.left * x;
            float sqrDist = v.sqrMagnitude;
            if (sqrDist < shortestSquaredDistance)
            {
                shortestSquaredDistance = sqrDist;
                closestVertexIndex = i;
                closestVertexColumnIndex = i - firstUpVertex;
            }
        }

        WaterColumn column = columns[closestVertexColumnIndex];
        var offsetY = column.Height - column.TargetHeight;
        if (!isMakingWave)
        {
            offsetY = 0;
        }
        // Height 10 + 2*offsetY grows the box by offsetY on each side of its centre; an offset of
        // 1.5 gives 13.
        GetComponent<BoxCollider>().size = new Vector3(375.4f, 10 + offsetY * 2, 100);
    }

    /// <summary>
    /// Runs only for the player and skips entirely when makeMoveWave is off or the collider is
    /// named Yulong. Clearing reduceTheWaveBubble pairs with OnTriggerExit setting it back.
    /// </summary>
    private void OnTriggerStay(Collider _collider)
    {
        if(!makeMoveWave || _collider.name=="Yulong")
        {
            return;
        }
        
        if(_collider.name == player.name)
        {
            player.reduceTheWaveBubble = false;
            if (needDetectWave && floatingType == FloatingType.AddForce)
            {
                DetectWaterSpeed();
            }

            // Yields the collider's own position when that lies within its bounds, otherwise the
            // nearest point on them.
            Vector3 p = _collider.ClosestPointOnBounds(_collider.transform.position);
            Vector3 v = _collider.GetComponent<Rigidbody>().velocity;

            // Speeds between -1 and 1 make no wave. Speed 4 adds 0.1 ahead; speed -4 adds 0.05
            // behind. Size 0.5 reaches neighbours only when columns are at most 0.25 wide.
            if (player.Speed > 1)
            {
                ObjectMoveOnWater(p + Vector3.right * positionOffsetR, 0.025f * player.Speed, 0.5f, true);
            }
            else if (player.Speed < -1)
            {
                ObjectMoveOnWater(p - Vector3.right * positionOffsetL, -0.0125f * player.Speed, 0.5f, true);
            }
        }
    }


    /// <summary>
    /// Spreads speed like ObjectMoveOnWater but leaves the centre splash flag off, then fires the
    /// splash particle system at the nearest vertex and may play a random splash sound.
    /// </summary>
    public void Scene6BoatEnterWater(Vector3 _position, float _speed, float _size, bool _emitParticles, bool makeSounds = true)
    {
        //Find closest top vertex
        float shortestSquaredDistance = float.MaxValue;
        int closestVertexIndex = 0;
        int closestVertexColumnIndex = 0;

        for (int i = firstUpVertex; i < meshVertices.Length; i++)
        {
            float sqrDist = (myTransform.TransformPoint(meshVertices[i]) - _position).sqrMagnitude;
            if (sqrDist < shortestSquaredDistance)
            {
                shortestSquaredDistance = sqrDist;
                closestVertexIndex = i;
                closestVertexColumnIndex = i - firstUpVertex;
            }
        }

        //Update water column's speed
        columns[closestVertexColumnIndex].Speed += _speed;
        columns[closestVertexColumnIndex].enableSplash = false;

        // Creates waves that will surround the splash
        float columnWidth = width / waterSubdivisions;
        int extraOffset = Mathf.Clamp(Mathf.FloorToInt(_size / columnWidth), 0, columns.Length - 1); // _size is the size of the object hitting the water		

        for (int i = 1; i < extraOffset; ++i)
        {
            if (closestVertexColumnIndex + i < columns.Length)
            {
                columns[closestVertexColumnIndex + i].Speed = _speed / (objectSizeDampening * (i + 1));//adjust sizeDampening to smoothen the waves
            }
            if (closestVertexColumnIndex - i >= 0)
            {
                columns[closestVertexColumnIndex - i].Speed = _speed / (objectSizeDampening * (i + 1));
            }
        }

        instantiatedAfterPeakwaterSplash.transform.position = myTransform.TransformPoint(meshVertices[closestVertexIndex]);
        // Integer Random.Range excludes the maximum, so 10 to 19 particles are emitted.
        instantiatedAfterPeakwaterSplash.Emit(Random.Range(10, 20));

        if (makeSounds && splashSounds.Length > 0)
        {
            // The Length check above keeps the random index within 0 to Length-1.
            GetComponent<AudioSource>().PlayOneShot(splashSounds[Random.Range(0, splashSounds.Length)]);
        }
    }

    /// <summary>
    /// Plays a sound chosen by collider name, then makes a wave. Named colliders use fixed speed
    /// -0.5 and size 1. Any other collider needs a Rigidbody, and its vertical velocity is clamped
    /// to ±maxWaterForceApplied before going to ObjectEnteredWater.
    /// </summary>
    private void OnTriggerEnter(Collider _collider)
    {
        if(canMakeSounds)
        {
            if (_collider.name == "Boat" || _collider.name == "Scene6Boat")
            {
                App.MgrAudio.MultPlay("drop_water_hard", 1.0f, 1.0f);
            }
            else if (_collider.name == "fishPrefab(Clone)")
            {
                // Integer range 1 to 5 picks one of clips 1 to 4.
                App.MgrAudio.MultPlay("fish_into_water_" + Random.Range(1, 5), 1.0f, 1.0f);
            }
            else if (_collider.name == "paodanPrefab(Clone)" || _collider.name == "IcePiece" || _collider.name == "WaterPlaneTrigger")
            {
                App.MgrAudio.MultPlay("drop_water_soft", 1.0f, 1.0f);
            }
        }

        // Sounds above still play in MoveByPosition mode, because this check follows them.
        if (floatingType == FloatingType.MoveByPosition)
        {
            return;
        }

        if (_collider.name == "WaterPlaneTrigger")
        {
            Vector3 p0 = _collider.ClosestPointOnBounds(_collider.transform.position);
            ObjectEnteredWater(p0, -0.5f, 1.0f, true);
            return;
        }
        else if(_collider.name == "Scene6Boat" || _collider.name == "paodan(Clone)" || _collider.name == "fishPrefab(Clone)")
        {
            Vector3 p = _collider.ClosestPointOnBounds(_collider.transform.position);
            Scene6BoatEnterWater(p, -0.5f, 1.0f, true);
            return;
        }
        if (_collider.GetComponent<Rigidbody>() == null || _collider.name=="Yulong")
        {
            return;
        }

        Vector3 p1 = _collider.ClosestPointOnBounds(_collider.transform.position);
        Vector3 v1 = _collider.GetComponent<Rigidbody>().velocity;

        ObjectEnteredWater(p1, Mathf.Clamp(v1.y, -maxWaterForceApplied, maxWaterForceApplied), _collider.bounds, createWater);
    }

    /// <summary>
    /// Any collider with a Rigidbody disturbs the water silently with its clamped vertical velocity
    /// on leaving. reduceTheWaveBubble is restored only when the player has a Rigidbody and the
    /// mode is not MoveByPosition.
    /// </summary>
    private void OnTriggerExit(Collider _collider)
    {
        if (floatingType == FloatingType.MoveByPosition)
        {
            return;
        }

        if (_collider.GetComponent<Rigidbody>() == null)
        {
            return;
        }

        Vector3 p = _collider.ClosestPointOnBounds(_collider.transform.position);
        Vector3 v = _collider.GetComponent<Rigidbody>().velocity;
        Scene6BoatEnterWater(p, Mathf.Clamp(v.y, -maxWaterForceApplied, maxWaterForceApplied), 1.0f, createWater, false);

        if (_collider.name == player.name)
        {
            player.reduceTheWaveBubble = true;
        }
    }
}
