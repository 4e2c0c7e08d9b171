/*
 * Laser weapon. FireLaser records the manager, owner and direction, then restarts a coroutine that
 * casts one 100-unit ray from the projectile. The coroutine draws the beam to the hit point or the
 * ray's end, and reports a player hit through this object's BulletInformation. It pushes any
 * struck rigidbody and hides the beam one frame later.
 */
using UnityEngine;
using System.Collections;

public class LaserGun : MonoBehaviour {
    LineRenderer lineRenderer;
    public Transform target;
    public Vector3 direction;
	private int playerId;
	private GameManangerScript _gameManager;

    void Start()
    {

    }

    IEnumerator FireLaser()
    {
    // The force applied below is direction * 2, so normalising gives every hit the same push
    // whatever length direction has.
    direction.Normalize();
        lineRenderer.enabled = true;

        // Offsetting the texture by the current time makes the beam's texture shift between shots.
        lineRenderer.renderer.material.mainTextureOffset = new Vector2(0f, Time.time);
        Ray ray = new Ray(transform.position, direction);
        lineRenderer.SetPosition(0, ray.origin);
		
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 100))
        {
            lineRenderer.SetPosition(1, hit.point);
			
			if (hit.rigidbody)
            {
				if(hit.collider.tag == "playerOne" || hit.collider.tag == "playerTwo") 
				{
					_gameManager.OnBulletHitPlayer(hit.collider.gameObject.GetComponent<PlayerMovement>().id, gameObject.GetComponent<BulletInformation>());
				}
			
                hit.rigidbody.AddForceAtPosition(direction * 2f, hit.point);
			}
        }
        else
        {
            lineRenderer.SetPosition(1, ray.GetPoint(100));
        }

        // Waiting one frame keeps the beam visible for a single frame.
        yield return null;

        lineRenderer.enabled = false;

    }
	
	public void FireLaser(GameManangerScript gameManager, int playerId, Vector3 direction)
	{
		_gameManager = gameManager;
		this.playerId = playerId;
		this.direction = direction;
		lineRenderer = gameObject.GetComponent<LineRenderer>();
        lineRenderer.enabled = false;
		// Stopping first means a new shot replaces a beam that is still showing instead of
		// overlapping it.
		StopCoroutine("FireLaser");
    	StartCoroutine("FireLaser");
	}
}
