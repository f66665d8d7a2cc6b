/*
 * On a trigger contact with a Block, Ground or StarBox collider, joins that collider's Rigidbody2D
 * to the first HingeJoint2D on this object, replacing any earlier connection.
 */
using UnityEngine;
public class Hook : MonoBehaviour {
	HingeJoint2D[] hingeJoint2D;
	void Start(){
		hingeJoint2D = GetComponents<HingeJoint2D>();
	}
	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.CompareTag ("Block") || collision.CompareTag("Ground") || collision.CompareTag("StarBox")) 
		{
			Rigidbody2D rb = collision.GetComponent<Rigidbody2D> ();
			hingeJoint2D [0].connectedBody = rb;
		}
	}
}
