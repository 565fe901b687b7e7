/*
 * Keeps bullet-hole decal transforms stuck to a cloth paper target as the cloth moves. Start sizes
 * the decal bookkeeping arrays, so it must run before any hit reaches AttachDecal. On a hit,
 * AttachDecal pins the next decal in a ring to the nearest cloth vertex, scales it by the active
 * ammunition's diameter and pushes the cloth back. Each frame, Update caches the cloth vertices
 * and normals, lets that push ease off and moves the active decals with their pinned vertices.
 * RemovePaper and RemoveStaticPaper take the paper away in two ways.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class PaperTargetHandler : MonoBehaviour {

	public Cloth intCloth;
	private int[] decalPinnedVertexIndex;
	public Transform[] decals;

	
	private bool[] decalActive;
	private Vector3[] decalOffset;

	private float decalZOffset = 0.1f;

	private int currentDecal;
	private Vector3 clothPosition;
	private TargetHandler targetHandler;
	//connected Paper Target Components
	public GameObject nonPaperTarget;

	//Cloth arrays //
	private Vector3[] clothNormals;
	private Vector3[] clothVerts;

public void Start () {
	targetHandler = gameObject.GetComponent<TargetHandler>();

	decalPinnedVertexIndex = new int[decals.Length];

	decalActive = new bool[decals.Length];
	decalOffset = new Vector3[decals.Length];

	clothPosition = intCloth.transform.position;

}

public void Update () {

	// These cached arrays are what AttachDecal and MoveDecals read, so a hit before the first
	// Update finds clothVerts still unset.
	clothNormals = intCloth.normals;
	clothVerts = intCloth.vertices;
	clothPosition = intCloth.transform.position;

	if(intCloth != null) {DropImpactForce();}

	if(decals.Length>0) {MoveDecals();}

}

public void DropImpactForce() {

	// Only a backward push is eased. It rises by 5 per second, so a push of -2 fades in about 0.4
	// seconds, and easing stops once z reaches or passes zero.
	if(intCloth.externalAcceleration.z<0) {
		Vector3 acceleration = intCloth.externalAcceleration;
		acceleration.z = intCloth.externalAcceleration.z+(Time.deltaTime*5);
		intCloth.externalAcceleration = acceleration;
	}
}

public void AttachDecal (Vector3 hitPos) {
	
	decalPinnedVertexIndex[currentDecal] = FindNearest3DVertex(hitPos);	
	// The offset stores where the hit lies relative to its vertex. Its z is then replaced by
	// decalZOffset, so every decal sits 0.1 in front of the vertex.
	decalOffset[currentDecal] = (hitPos - (clothPosition+clothVerts[decalPinnedVertexIndex[currentDecal]]));
	decalOffset[currentDecal].z = decalZOffset;

	decalActive[currentDecal] = true;

	float decalScale = GlobalControl.ACTIVEWEAPON.characteristics.ammunition.diameter;
	decalScale -=9;
	// A diameter of 9 gives scale 1, a diameter of 12 gives 1.3, and 5.56 gives about 0.66.
	decalScale = 1+(decalScale * 0.1f);



	Vector3 acceleration = intCloth.externalAcceleration;
	acceleration.z = -Random.Range(0.5f,2f);
	intCloth.externalAcceleration = acceleration;
	decals[currentDecal].localScale = new Vector3(decalScale,decalScale,decalScale);

	Vector3 newClothVerts = clothVerts[decalPinnedVertexIndex[currentDecal]] + clothPosition;
	newClothVerts += decalOffset[currentDecal];

	currentDecal++;
	// The decals are reused as a ring, so with four decals the fifth hit moves decal 0.
	if(currentDecal>=decals.Length) {currentDecal=0;}
}

//Apply cloth mechanics to decal position
public void MoveDecals () {

	Vector3 decalPosition;
	
	for(int i=0;i<decals.Length;i++) {
		
		if(decalActive[i]) {

		// Vertices are local to the cloth and only its position is added, so rotation or scale of
		// the cloth transform is not applied.
		decalPosition = clothVerts[decalPinnedVertexIndex[i]] + clothPosition;
		decalPosition += decalOffset[i];
		
		 //Adjust position
		decals[i].position = decalPosition;


		//Adjust angle along cloth faces
		decals[i].rotation = Quaternion.LookRotation(clothNormals[i]);
		}
	}

}

//Find closest verticies
public int FindNearest3DVertex (Vector3 hitPos) {
	
	int tempNearestVertexID = 0;
	// Starting at 100 means vertices farther than 100 units are ignored. If none is closer, vertex
	// 0 is returned.
	float tempNearestVertexDist = 100;
	float currentVertDist = 0;

	for(int i=0;i<intCloth.vertices.Length;i++) {
		
		currentVertDist = Vector3.Distance(hitPos, intCloth.vertices[i]+clothPosition);
		if(currentVertDist < tempNearestVertexDist) {
			tempNearestVertexDist = currentVertDist;
			tempNearestVertexID = i;
		}

	}

	return tempNearestVertexID;
}

public void ResetTarget() {

	for(int i=0;i<decals.Length;i++) {
		// Each decal is pinned at one fixed point, which also marks all of them active and pushes
		// the cloth once per decal. currentDecal is reset afterwards so the next hit fills slot 0.
		currentDecal = i;
		AttachDecal(new Vector3(-14.12f,2.043923f,-8.056f));
	}

	currentDecal =0;
}

public int FindNearest2DVertex (Vector3 hitPos) {
	
	int tempNearestVertexID = 0;
	float tempNearestVertexDist = 100;
	float currentVertDist = 0;

	for(int i=0;i<intCloth.vertices.Length;i++) {
		
		// Same search as FindNearest3DVertex but the z axis is ignored.
		currentVertDist = Vector2.Distance(new Vector2(hitPos.x,hitPos.y), new Vector2(intCloth.vertices[i].x, intCloth.vertices[i].y)+(Vector2)clothPosition);
		if(currentVertDist < tempNearestVertexDist) {
			tempNearestVertexDist = currentVertDist;
			tempNearestVertexID = i;
		}

	}

	return tempNearestVertexID;
}

public void OnDestroy () {

	// RemovePaper sets decals to null before destroying this component, so the decals it has
	// already destroyed are not destroyed a second time here.
	if(decals!=null) {
	if(decals.Length>0) {
		for(int i=0;i<decals.Length;i++) {
			if(decals[i] != null){
			Destroy (decals[i].gameObject);
			}
		}
	}
	}
}

public void RemovePaper () {

	Destroy (intCloth.gameObject);

	if(decals.Length>0) {
		for(int i=0;i<decals.Length;i++) {
			Destroy (decals[i].gameObject);
		}
	}

	// With the cloth gone, the collider on the solid target is enabled to take the hits.
	nonPaperTarget.GetComponent<Collider>().enabled = true;
	decals = null;
	Destroy(this);

}

public void RemoveStaticPaper () {

	// A GameObject named DecalParent must exist in the scene, or reading transform on a null
	// result throws.
	Transform decalParent = GameObject.Find("DecalParent").transform;

	if(decals.Length>0) {
		for(int i=0;i<decals.Length;i++) {
			// Setting parent keeps each decal's world position, so the holes stay in place when
			// nonPaperTarget is deactivated.
			decals[i].parent = decalParent;
		}
	}


	nonPaperTarget.SetActive(false);

}
}
