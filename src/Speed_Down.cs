/*
 * Steers an object toward Target_Transform at 10 units per second, turning harder over time. When
 * it touches an "Over"-tagged collider it hides itself, starts GM's Item_Speed coroutine and
 * attaches GM's speed-down effect to that collider.
 */
using UnityEngine;

public class Speed_Down : MonoBehaviour
{
    public GameManger GM;
    public Transform Target_Transform;
    private float Turn_Rate;

    private void OnEnable()
    {
        Turn_Rate = 0;
    }

    private void Update()
    {
        float Dir = Mathf.LerpAngle(transform.eulerAngles.y, getAngle(transform.position.x, transform.position.z, Target_Transform.position.x, Target_Transform.position.z), Turn_Rate * Time.deltaTime);
        // The lerp factor grows as Turn_Rate adds 30 per second; after 1 s at 60 fps it is 30 ×
        // 0.0167 ≈ 0.5.
        Turn_Rate += 30.0f * Time.deltaTime;
        transform.rotation = Quaternion.Euler(0.0f, Dir, 0.0f);
        transform.Translate(Vector3.forward * 10.0f * Time.deltaTime);
    }

    private float getAngle(float x1, float z1, float x2, float z2)
    {
        float x = x2 - x1;
        float z = z2 - z1;
        // Atan2(x, z) measures yaw from +z: a target 1 unit along +x gives 90°, negated below when
        // the object is mirrored on x.
        float theta = Mathf.Atan2(x, z);
        float angle = theta * Mathf.Rad2Deg;
        if (transform.localScale.x <= -0.1f) angle *= -1.0f;
        return angle;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Over"))
        {
            gameObject.SetActive(false);
            GM.StartCoroutine("Item_Speed");
            GM.Speed_Down_Effect_Transform.parent = other.transform;
            // Places the effect 1.5 above and 0.4 behind the hit object's origin.
            GM.Speed_Down_Effect_Transform.localPosition = Vector3.up * 1.5f + Vector3.back * 0.4f;
        }
    }
}
