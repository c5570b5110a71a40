/// <summary>
/// Slides the object along x at xSpeed units per second each physics step until it reaches targetX.
/// The sign of xSpeed picks which side of targetX counts as reached. Reset returns it to the
/// position recorded in Awake.
/// </summary>
public class ShieldWallMove : UnityEngine.MonoBehaviour
{
    public float xSpeed;
    public float targetX;
    private UnityEngine.Vector3 defaultPosition;

    public ShieldWallMove()
    {
    }

    private void Awake()
    {
        // Recorded once in Awake, so Reset always restores this starting position.
        this.defaultPosition = this.gameObject.transform.position;
    }

    private void FixedUpdate()
    {
        if (this.xSpeed < 0f)
        {
            if (this.transform.position.x > this.targetX)
            {
                this.transform.Translate(new UnityEngine.Vector3(this.xSpeed, 0f, 0f) * UnityEngine.Time.deltaTime);
            }
        }
        else
        {
            if (this.transform.position.x < this.targetX)
            {
                this.transform.Translate(new UnityEngine.Vector3(this.xSpeed, 0f, 0f) * UnityEngine.Time.deltaTime);
            }
        }
    }

    public void Reset()
    {
        this.transform.position = this.defaultPosition;
    }
}
