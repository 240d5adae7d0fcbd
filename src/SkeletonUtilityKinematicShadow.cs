using UnityEngine;
using System.Collections.Generic;

/// <summary>Add this to a root kinematic rigidbody skeleton, and it will simulate the skeleton's bones onto the parent's Rigidbodies.</summary>
public class SkeletonUtilityKinematicShadow : MonoBehaviour {
	public Transform parent;
	public bool hideShadow = true;

	Dictionary<Transform, Transform> shadowTable;

	GameObject shadowRoot;

	/// <summary>
	/// The clone is made from this whole GameObject, so it carries this script too; it is destroyed
	/// on the clone so the clone does not build a shadow of its own.
	/// </summary>
	void Start () {
		//clone this skeleton
		shadowRoot = (GameObject)GameObject.Instantiate(gameObject);
		if (hideShadow) shadowRoot.hideFlags = HideFlags.HideInHierarchy;

		//parent it in the right place
		if (parent == null)
			shadowRoot.transform.parent = transform.root;
		else
			shadowRoot.transform.parent = parent;

		//create list to store shadow transforms
		shadowTable = new Dictionary<Transform, Transform>();

		//remove this shadow script
		Destroy(shadowRoot.GetComponent<SkeletonUtilityKinematicShadow>());

		//match shadow transform matching
		shadowRoot.transform.position = transform.position;
		shadowRoot.transform.rotation = transform.rotation;
		
		// translationMag is the world length of one local x unit. For example, a hierarchy scaled
		// 0.5 gives 0.5.
		Vector3 childScale = transform.TransformPoint(Vector3.right);
		float translationMag = Vector3.Distance(transform.position, childScale);

		// The shadow is reset to unit scale, so each joint's connectedAnchor is multiplied by
		// translationMag to keep its world offset. For example, an anchor of 2 at scale 0.5
		// becomes 1.
		shadowRoot.transform.localScale = Vector3.one;

		//fix joint translations
		Joint[] joints = shadowRoot.GetComponentsInChildren<Joint>();
		foreach (Joint j in joints)
			j.connectedAnchor *= translationMag;

		//disable joints in root gameObject as they are unecessary
		Joint[] baseJoints = GetComponentsInChildren<Joint>();

		// Joints, rigidbodies and colliders are removed from the original, so only the shadow
		// simulates and the original just receives poses.
		foreach (Joint j in baseJoints)
			Destroy(j);

		//disable rigidbodies
		Rigidbody[] rs = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in rs)
			Destroy(r);

		//disable colliders
		Collider[] cs = GetComponentsInChildren<Collider>();
		foreach (Collider c in cs)
			Destroy(c);

		//get new bone structures
		SkeletonUtilityBone[] newBones = shadowRoot.GetComponentsInChildren<SkeletonUtilityBone>();
		SkeletonUtilityBone[] oldBones = GetComponentsInChildren<SkeletonUtilityBone>();

		//add shadow transform pairs to table
		foreach (SkeletonUtilityBone t in oldBones) {
			// The root is skipped. Each bone is paired with the first shadow bone of the same
			// boneName that has a Rigidbody. Two original bones sharing a name would hit the same
			// key, and Dictionary.Add throws on it.
			if (t.gameObject == gameObject) continue;

			foreach (SkeletonUtilityBone nT in newBones) {
				if (nT.GetComponent<Rigidbody>() == null) continue;

				if (nT.boneName == t.boneName) {
					shadowTable.Add(nT.transform, t.transform);
					break;
				}
			}
		}
		
		//disable skeleton utility on new skeleton
		foreach (SkeletonUtilityBone b in newBones)
		    Destroy(b);
	}
	

	void FixedUpdate() {
		// This needs a Rigidbody on the shadow root. It is moved kinematically to follow the
		// original's world pose.
		shadowRoot.GetComponent<Rigidbody>().MovePosition(transform.position);
		shadowRoot.GetComponent<Rigidbody>().MoveRotation(transform.rotation);

		//transfer transform to parent object
		foreach (KeyValuePair<Transform, Transform> entry in shadowTable) {
			// Local values are copied, so both hierarchies must keep the same parent structure.
			entry.Value.localPosition = entry.Key.localPosition;
			entry.Value.localRotation = entry.Key.localRotation;
		}
		
	}
}
