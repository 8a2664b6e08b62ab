/*
 * Spins this object every frame about the local axis chosen by zhou, turning rotateSpeed degrees
 * per frame. The angle is not scaled by Time.deltaTime, so 60 at 60 frames per second is 3600
 * degrees per second.
 */
using UnityEngine;

public class RotateCol : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        switch (this.zhou)
        {
            case Zhou.x:
                base.transform.Rotate(Vector3.right, this.rotateSpeed);
                break;
            case Zhou.y:
                base.transform.Rotate(Vector3.up, this.rotateSpeed);
                break;
            case Zhou.z:
                base.transform.Rotate(Vector3.forward, this.rotateSpeed);
                break;
        }
    }

    public int rotateSpeed = 60;

    public Zhou zhou;
}
