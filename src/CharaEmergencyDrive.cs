/*
 * Emergency vehicles follow a fixed list of grid cells to a target, work there, then retrace the
 * path and remove themselves. CurPos indexes the next path cell, and the Move tween calls the
 * overridden MoveNext after each step. When CurPos reaches Path.Count, MoveNext spawns the
 * optional effects and stops, since nothing starts another tween. MoveBack must then be called to
 * clear the work state and start the return trip, on which CurPos counts down to -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaEmergencyDrive : Chara
{
    // 消防車作業用エフェクト
    [SerializeField]
    private GameObject WorkEffectPrefab;
    private GameObject WorkEffectInstance;
    // 地上作業用エフェクト
    [SerializeField]
    private GameObject BuildingEffectPrefab;
    private GameObject BuildingEffectInstance;
    // 消防員
    [SerializeField]
    private GameObject WorkCharaPrefab;
    private GameObject WorkCharaInstance;
    // 作業用ランプ
    [SerializeField]
    private GameObject EmergencyLight;

    // パス
    private List<Vector2> Path;
    private Vector3 Target;
    private Vector3 Offset;
    // 現在地
    private int CurPos;
    /// <summary>
    /// The cell the vehicle stands on, used as the start of the next Move.
    /// </summary>
    private GridPoint CurGrid;
    // 帰るフラグ
    private bool Back;

    public void Initialize(List<Vector2> gridPath, Vector3 targetPos, Vector3 offset)
    {
        Path = gridPath;
        Target = targetPos;
        Offset = offset;
        CurGrid = new GridPoint((int)gridPath[0].x, (int)gridPath[0].y);
        this.gameObject.transform.position = CurGrid.GetPoint();
        // Index 0 is where the vehicle is placed, so the first MoveNext heads for Path[1].
        CurPos = 1;
        MoveNext();
    }

    public void MoveBack()
    {
        Back = true;
        // Arrival left CurPos at Path.Count, so the first return Move targets the last cell again
        // as a zero-length tween. With three cells the return visits cells 2, 1 and 0, and then
        // CurPos -1 destroys the object.
        CurPos--;
        
        if (WorkEffectInstance)
        {
            var ps = WorkEffectInstance.GetComponentInChildren<ParticleSystem>();
            if (ps)
            {
                // Stops new particles while the ones already emitted finish.
                ps.emissionRate = 0;
            }
        }
        
        if (WorkCharaInstance)
        {
            Destroy(WorkCharaInstance);
        }

        if (BuildingEffectInstance)
        {
            Destroy(BuildingEffectInstance);
        }
        else
        {
            Singleton<SoundManager>.Instance.StopSE("rescue_fire", 0.5f);
        }

        MoveNext();

        if (EmergencyLight)
        {
            EmergencyLight.SetActive(false);
        }
    }

    public override void MoveNext()
    {
        if (Path.Count == CurPos)
        {
            // 最後の場所に着いた
            if (WorkEffectPrefab)
            {
                // 消防車作業用エフェクト
                var effect = Instantiate(WorkEffectPrefab);
                effect.transform.parent = this.transform;
                effect.transform.localPosition = new Vector3(0, 0, -1000);
                effect.transform.LookTarget(Target + Offset + new Vector3(0, 0, -1000));
                WorkEffectInstance = effect;
            }

            if (WorkCharaPrefab)
            {
                // 消防員
                var pos = (Target - transform.position).normalized * 50;
                // Placed 50 units from the vehicle toward the target, with the same tilt and 45
                // degree base turn as Rotate.
                var chara = Instantiate(WorkCharaPrefab);
                chara.transform.parent = this.transform;
                chara.transform.localPosition = pos;
                chara.transform.Rotate(-30.0f, 0, 0);
                chara.transform.Rotate(0, 45 + this.GetAngle(transform.position, Target), 0);
                WorkCharaInstance = chara;
            }

            if (BuildingEffectPrefab)
            {
                // 対象の建物の上にエフェクトを表示
                var effect = Instantiate(BuildingEffectPrefab);
                effect.transform.parent = this.transform;
                effect.transform.position = Target + new Vector3(0, 0, -1000);
                BuildingEffectInstance = effect;
            }
        }
        else if (CurPos == -1)
        {
            // 一番最初の場所に戻った
            Destroy(this.gameObject);
        }
        else
        {
            // 次に進む
            var nextPos = Path[CurPos];
            var next = new GridPoint((int)nextPos.x, (int)nextPos.y);
            Move(CurGrid, next);
            CurGrid = next;
            
            // pathの終点からスタートの場所に戻るためにインデックスを操作
            if (Back)
            {
                // CurPos only changes after a Move starts, so the -1 check runs on the tween
                // completion after Path[0] is reached.
                CurPos--;
            }
            else
            {
                CurPos++;
            }
        }
    }

    /// <summary>
    /// Unlike GridPoint.GetAngle this tests sign pairs: a target to the right and below gives 90,
    /// otherwise right gives 0, above gives 270, and anything else gives 180.
    /// </summary>
    private float GetAngle(Vector3 pos, Vector3 target)
    {
        float res = 0;
        var x = target.x - pos.x;
        var y = target.y - pos.y;
        if (x > 0 && y < 0)
        {
            res = 90;
        }
        else if (x > 0)
        {
            res = 0;
        }
        else if (y > 0)
        {
            res = 270;
        }
        else
        {
            res = 180;
        }
        return res;
    }
}
