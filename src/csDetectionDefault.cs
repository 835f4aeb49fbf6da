/*
 * Logs, on one line, the names of every 3D collider found inside a sphere of radius distance
 * around the object; the collision callbacks have empty bodies.
 */
using UnityEngine;

public class csDetectionDefault : MonoBehaviour
{
    public SphereCollider mCollider;
    public float distance = 10.0f;

    // Update is called once per frame
    void Update()
    {

    }

    public void CheckCollider(string _tagType)
    {
        // Physics.OverlapSphere finds 3D colliders only, not 2D ones.
        Collider[] colliders = Physics.OverlapSphere(gameObject.transform.position, distance);
        string str = "BEGIN:";
        int i;
        for (i = 0; i < colliders.Length; i += 1)
        {
            Collider hit = colliders[i];
            if (hit.tag == _tagType)
            {
            }
            // Appended whether or not the tag matched.
            str += ":" + colliders[i].gameObject.name;
        }

        Debug.Log(str);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
    }

    void OnCollisionStay2D(Collision2D coll)
    {
    }

    void OnCollisionEnter(Collision coll)
    {
    }
    void OnCollisionStay(Collision coll)
    {
    }
}
