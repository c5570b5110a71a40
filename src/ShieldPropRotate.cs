/// <summary>
/// Eases the object's yaw toward rotTarget each physics step once startDelay seconds have passed
/// since Start or the last Reset, keeping its x and z angles. Reset restarts that delay and snaps
/// the yaw back to defaultRotation.
/// </summary>
public class ShieldPropRotate : UnityEngine.MonoBehaviour
{
    public float rotSpeed;
    public float rotTarget;
    public float startDelay;
    public float startTime;
    public float defaultRotation;

    public ShieldPropRotate()
    {
    }

    public void Start()
    {
        this.startTime = UnityEngine.Time.time;
    }

    public void FixedUpdate()
    {
        if (this.transform.eulerAngles.y != this.rotTarget && (UnityEngine.Time.time - this.startTime) > this.startDelay)
        {
            var targetRotation = UnityEngine.Quaternion.Euler(this.transform.eulerAngles.x, this.rotTarget, this.transform.eulerAngles.z);
            // The blend factor is deltaTime*rotSpeed, so with rotSpeed 5 and a 0.02 s step each
            // step closes 10% of the remaining angle, slowing near the target.
            this.transform.rotation = UnityEngine.Quaternion.Slerp(this.transform.rotation, targetRotation, UnityEngine.Time.deltaTime*this.rotSpeed);
        }
    }

    public void Reset()
    {
        this.startTime = UnityEngine.Time.time;
        this.transform.rotation = UnityEngine.Quaternion.Euler(this.transform.eulerAngles.x, this.defaultRotation, this.transform.eulerAngles.z);
    }
}
