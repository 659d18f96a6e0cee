/*
 * Characters wander grid cells one random step at a time, driven by a loop between MoveNext and
 * Move. Move turns the model and starts a linear iTween, and when that tween completes it calls
 * MoveNext, which picks the next neighbour and calls Move again. Each step spends 1 / Speed of
 * Life. Once Life reaches zero, FadeOut starts an alpha tween whose completion restores the
 * material and destroys the object. GridPoint wraps one cell from GridFacade and supplies its
 * neighbours, world position and a four-way facing angle, which subclasses override.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Grid;

public class Chara : MonoBehaviour
{
    // キャラのプレハブ
    public GameObject CharaObject;
    /// <summary>
    /// Its material gets TransparentShader during fades and is set back to DefaultMaterial when a
    /// fade completes.
    /// </summary>
    public Renderer CharaRenderer;
    public Shader TransparentShader;

    // キャラを移動先へ移動させるスピード
    public float Speed = 1;
    // キャラの生存時間
    public float Life = 10;

    public GridPoint PrevPoint;
    public GridPoint CurrentPoint;
    
    /// <summary>
    /// Cached from sharedMaterial on the first fade, before the material property is changed, so
    /// CompleteTransparent can put the unmodified material back.
    /// </summary>
    private Material DefaultMaterial = null;

    // キャラの初期化
    public virtual void Initialize(Building b, bool fade)
    {
        // The start cell is the building's model position truncated to ints; calling MoveNext here
        // starts the tween loop.
        CurrentPoint = new GridPoint((int)b.model.pos.x, (int)b.model.pos.y);
        MoveNext();
        if (fade)
        {
            FadeIn();
        }
    }

    public virtual void MoveNext()
    {
        // 周囲のグリッドを取得
        var gridPoints = CurrentPoint.GetNearGridPoint();
        // With no neighbour the character cannot move, so Life is zeroed and the fade-out
        // completion destroys it.
        if (gridPoints.Count == 0)
        {
            // 行けるグリッドが無い
            Life = 0;
            FadeOut();
            return;
        }

        // 次のグリッドを求める
        // 前回いたグリッド
        int index = Random.Range(0, gridPoints.Count);
        var next = gridPoints[index];
        // Avoids stepping straight back: with three neighbours and a roll of 2 that hits
        // PrevPoint, index (2 + 1) % 3 = 0 is used instead. A single neighbour is taken even if it
        // is PrevPoint.
        if (next.Equals(PrevPoint) && gridPoints.Count > 1)
        {
            // 前回いたグリッド以外のグリッドを求める
            next = gridPoints[(index + 1) % gridPoints.Count];
        }
        // 現在地から次の位置に移動する
        Move(CurrentPoint, next);

        // 次の位置を記録しておく
        PrevPoint = CurrentPoint;
        CurrentPoint = next;

        // キャラの寿命を減らす
        Life -= 1 / Speed;

        // キャラの寿命が無くなったらキャラを削除
        if (Life <= 0)
        {
            // With Speed 1 and Life 10 this fires on the tenth step, while Speed 2 halves the cost
            // per step and gives twenty steps.
            FadeOut();
        }
    }

    protected void Move(GridPoint from, GridPoint to)
    {
        Rotate(from.GetAngle(to));

        var p1 = from.GetPoint();
        transform.position = p1;
        var p2 = to.GetPoint();
        // Distance ignores z, and dividing it by Speed and by 10 gives the tween time, so 100
        // units at Speed 1 take 10 seconds.
        float distance = ((Vector2)(p1 - p2)).magnitude;

        iTween.MoveTo(this.gameObject,
            iTween.Hash(
                "position", p2,
                "time", distance / Speed / 10.0f,
                "oncomplete", "MoveNext",
                "oncompletetarget", this.gameObject,
                "easetype", iTween.EaseType.linear
            )
        );

    }

    // キャラを移動先に向ける
    protected void Rotate(float degree)
    {
        // 回転のリセット
        CharaObject.transform.localRotation = Quaternion.identity;
        // X軸回転
        CharaObject.transform.Rotate(-30.0f, 0, 0);
        // Y軸回転
        CharaObject.transform.Rotate(0, 45 + degree, 0);
    }
    
    // キャラのフェードイン
    protected void FadeIn()
    {
        // Only the first fade caches, so a later fade does not store the modified instance
        // material.
        if (DefaultMaterial == null)
        {
            DefaultMaterial = CharaRenderer.sharedMaterial;
        }

        // Alpha starts at 0 so the character does not show at full opacity before the first
        // UpdateTransparent call.
        CharaRenderer.material.color = new Color(1, 1, 1, 0);
        CharaRenderer.material.shader = TransparentShader;

        iTween.ValueTo(this.gameObject,
            iTween.Hash(
                "from", 0,
                "to", 1,
                "time", 1,
                "delay", 0,
                "onupdate", "UpdateTransparent",
                "oncomplete", "CompleteTransparent"
            )
        );
    }
    // キャラのフェードアウト
    protected void FadeOut()
    {
        if (DefaultMaterial == null)
        {
            DefaultMaterial = CharaRenderer.sharedMaterial;
        }

        CharaRenderer.material.shader = TransparentShader;

        iTween.ValueTo(this.gameObject,
            iTween.Hash(
                "from", 1,
                "to", 0,
                "time", 1,
                "delay", 0,
                "onupdate", "UpdateTransparent",
                "oncomplete", "CompleteTransparent"
            )
        );
    }
    /// <summary>
    /// Receives each interpolated value from the ValueTo tweens and applies it as alpha on white.
    /// </summary>
    private void UpdateTransparent(float value)
    {
        CharaRenderer.material.color = new Color(1, 1, 1, value);
    }
    private void CompleteTransparent()
    {
        CharaRenderer.material = DefaultMaterial;
        // Only a spent character is destroyed, so a fade-in simply ends with the default material
        // restored.
        if (Life <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}

// グリッド(マスとマスの線の交点)を扱うクラス
[System.Serializable]
public class GridPoint
{
    public Grid g;
    public GridPoint(Grid g)
    {
        this.g = g;
    }
    public GridPoint(int x, int y)
    {
        g = GridFacade.Instance.GetGrid(x, y);
    }

    // 2つのGridPointを比較
    public virtual bool Equals(GridPoint gp)
    {
        if (gp == null)
        {
            return false;
        }
        // Equality is delegated to the wrapped Grid objects.
        return this.g.Equals(gp.g);
    }

    // 交点の位置を返す
    public virtual Vector3 GetPoint()
    {
        // Lifts the cell position by -20 on z, where GridPointDrive uses -50 instead.
        return g.Position + new Vector3(0, 0, -20);
    }

    // 周囲の交点を返す
    public virtual List<GridPoint> GetNearGridPoint()
    {
        var res = new List<GridPoint>();
        // Checks the four orthogonal neighbours in the order +x, -x, +y, -y and skips any that
        // GridFacade returns null for. The list can be empty, and MoveNext handles that case.
        var g1 = GridFacade.Instance.GetGrid(g.X + 1, g.Y);
        if (g1 != null)
        {
            res.Add(new GridPoint(g1));
        }
        var g2 = GridFacade.Instance.GetGrid(g.X - 1, g.Y);
        if (g2 != null)
        {
            res.Add(new GridPoint(g2));
        }
        var g3 = GridFacade.Instance.GetGrid(g.X, g.Y + 1);
        if (g3 != null)
        {
            res.Add(new GridPoint(g3));
        }
        var g4 = GridFacade.Instance.GetGrid(g.X, g.Y - 1);
        if (g4 != null)
        {
            res.Add(new GridPoint(g4));
        }
        return res;
    }

    // to - fromのベクトルの角度を返す
    public virtual float GetAngle(GridPoint to)
    {
        int x = to.g.X - g.X;
        int y = to.g.Y - g.Y;
        if (x > 0)
        {
            return 0;
        }
        if (y > 0)
        {
            return 90;
        }
        if (x < 0)
        {
            return 180;
        }
        // Also reached for a zero step. Diagonals resolve by the first test that matches, so a
        // step of (1, 1) gives 0.
        return 270;
    }
}
