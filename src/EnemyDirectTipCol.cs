/*
 * Keeps a UI marker on the edge of a screen-space box, pointing toward another player and showing
 * that player's people count. Each frame it takes the flat direction from the local player to the
 * tracked player, measures its angle against this object's forward axis, and rotates the child
 * arrow by that angle. It then projects the direction onto a box that reaches a units left and
 * right and b units up and down. OnEnable must run before Update, because it fills in every
 * reference that Update reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyDirectTipCol : MonoBehaviour
{
    private void OnEnable()
    {
        // Entry 0 of AllPlayerList is the reference point. The tracked player comes from index, so
        // index should be set before the object is enabled.
        this.self = MonoSingleton<GameCtrl>.Instance.AllPlayerList[0];
        // These assignments overwrite any values set in the Inspector on every enable: a is the
        // horizontal limit and b the vertical limit of the box.
        this.a = 420f;
        this.b = 950f;
        this._img = base.GetComponent<RectTransform>();
        // The hierarchy is expected to have the arrow image as child 0 and the count text as child
        // 1.
        this.arrow = base.transform.GetChild(0).gameObject;
        this.txtCount = base.transform.GetChild(1).GetComponent<Text>();
        this.obj = MonoSingleton<GameCtrl>.Instance.AllPlayerList[this.index];
        this.playerBase = this.obj.GetComponent<PlayerBase>();
        this.txtCount.color = MonoSingleton<GameCtrl>.Instance.colors[this.playerBase.SkinId];
        this.arrow.GetComponent<Image>().color = MonoSingleton<GameCtrl>.Instance.colors[this.playerBase.SkinId];
    }

    private void Update()
    {
        if (this.self != null && this.obj != null)
        {
            this.txtCount.text = this.playerBase.peopleList.Count.ToString();
            this.dir = this.obj.transform.position - this.self.transform.position;
            this.dir.y = 0f;
            this.dir = this.dir.normalized;
            // Both vectors are unit length, so the dot product is the cosine of the angle between
            // them. The y part of the cross product tells which side the target is on.
            this.direction = Vector3.Dot(this.dir, base.transform.forward);
            this.u = Vector3.Cross(this.dir, base.transform.forward);
            // Floating-point error can push the dot product slightly past ±1, which would make
            // Acos return NaN.
            if (this.direction > 1f)
            {
                this.direction = 1f;
            }
            if (this.direction < -1f)
            {
                this.direction = -1f;
            }
            this.direction = Mathf.Acos(this.direction) * Mathf.Rad2Deg;
            // The angle runs from 0 to 180 and is signed by side, then offset by 90 so that 0
            // degrees points up on screen.
            this.arrow.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, ((this.u.y > 0f) ? 1f : -1f) * this.direction + 90f));
            this.result = Vector3.zero;
            if (this.direction == 0f)
            {
                this.result = new Vector3(0f, this.b, 0f);
            }
            else if (this.direction == 180f)
            {
                this.result = new Vector3(0f, -this.b, 0f);
            }
            else
            {
                // Example at 10 degrees: 80 degrees gives a tangent of 5.67, and 950 / 5.67 is
                // 167.5. That lies inside ±420, so the marker sits on the top edge at (167.5,
                // 950).
                this.direction_new = 90f - this.direction;
                // At 90 degrees the tangent is 0 and b / tan would divide by zero, so 1 degree is
                // used instead.
                if (this.direction_new == 0f)
                {
                    this.direction_new = 1f;
                }
                float tan = Mathf.Tan(Mathf.Deg2Rad * this.direction_new);
                this.result.x = this.b / tan;
                if (this.result.x > this.a * -1f && this.result.x < this.a)
                {
                    this.result.y = this.b;
                    if (this.direction > 90f)
                    {
                        this.result.y = this.b * -1f;
                        this.result.x = this.result.x * -1f;
                    }
                }
                else
                {
                    // This branch handles a side edge. At 30 degrees the first x is 548.5, which
                    // is past 420, so y = 420 × 1.732 = 727.4, x becomes 420, and y is lowered by
                    // 300 to 427.4.
                    this.result.y = this.a * tan;
                    if (this.result.y > this.b * -1f && this.result.y < this.b)
                    {
                        this.result.x = this.result.y / tan;
                        this.result.y = this.a * tan - 300f;
                    }
                    if (this.result.y < this.b * -1f)
                    {
                        this.result.y = this.b * -1f;
                    }
                    else if (this.result.y > this.b)
                    {
                        this.result.y = this.b;
                    }
                }
                // The steps above always produce the right-hand position, so targets on the other
                // side are mirrored across x.
                if (this.u.y > 0f)
                {
                    this.result.x = this.result.x * -1f;
                }
            }
            this._img.localPosition = new Vector3(this.result.x, this.result.y, this.result.z);
        }
    }

    private GameObject self;

    public GameObject obj;

    public int index;

    private RectTransform _img;

    public float a;

    public float b;

    private Vector3 viewVec;

    private float direction;

    private float direction_new;

    private GameObject arrow;

    private Text txtCount;

    private PlayerBase playerBase;

    private Vector3 dir;

    private Vector3 u;

    private Vector3 result;
}
