/*
 * Counts lifeTime down each frame and destroys its GameObject once it reaches zero;
 * flaggedForDeath stops Destroy from being requested twice.
 */
using UnityEngine;

[System.Serializable]
public	class AutoDestroy : MonoBehaviour
{
	public float lifeTime = 3.0f;
	public bool flaggedForDeath;
	
	// Update is called once per frame
	public void Update ()
	{
		lifeTime -= Time.deltaTime;
		if(lifeTime <= 0 && !flaggedForDeath) EndOfLife();
	}
	
	public void SetLife(float newLife)
	{
		lifeTime = newLife;
	}
	
	public void EndOfLife()
	{
		flaggedForDeath = true;
		Destroy(gameObject);
	}
}
