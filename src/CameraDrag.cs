/*
 * Orbits a camera around a centre point in its parent's local space; the centre takes x and z from
 * target and y from height. Pointer drags change pitch and yaw within clamped limits. When not
 * dragging, the rotation eases back to the one captured by CalcFirstPosition. Bike and gear change
 * events snap the camera to a random angle within the limits, and pointer down raises
 * OnCameraDrag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler 
{
	public delegate void CameraDragEvent();
	public static event CameraDragEvent OnCameraDrag;

	public float speed = 6f;
	public float damping = 2f;
	public float minPitch = -5f;
	public float maxPitch = 20f;
	public float minYaw = -25f;
	public float maxYaw = 25f;
    
    public Camera dragCam;
    public Transform target;
	public Transform height;
	
    /// <summary>
    /// Orbit radius, replaced by CalcFirstPosition with the camera's distance from the orbit
    /// centre.
    /// </summary>
    private float distance = 4f;
	private Vector3 firstRotation;
	private float pitch;
	private float yaw;
	
	private float inputPitch;
	private float inputYaw;
	
	private bool isDragging;
	/// <summary>
	/// Set when a drag reaches a limit; further drag input is ignored until the pointer is
	/// released.
	/// </summary>
	private bool waitForReset;
	
	private bool isRecalc;
	
	#region Events
	private void OnEnable()
	{
        BikesParent.OnBikeChange += OnBikeChange;
        CharacterParent.OnGearChange += OnBikeChange;
	}
	
	private void OnDisable()
	{
        BikesParent.OnBikeChange -= OnBikeChange;
        CharacterParent.OnGearChange -= OnBikeChange;
	}
	#endregion
	
	private void Start()
	{
		CalcFirstPosition();
	}
	
	private void Update()
	{
		if (!isRecalc) {
			Quaternion rotation;
			
			if (isDragging) {
				// Dragging up lowers pitch; for example, a delta of 10 at speed 6 over 0.02 s
				// changes the angle by 1.2 degrees.
				pitch -= inputPitch * speed * Time.deltaTime;
				yaw += inputYaw * speed * Time.deltaTime;
				// A drag's delta is used once; a pointer held still turns the camera no further.
				inputPitch = 0;
				inputYaw = 0;
				
				pitch = Mathf.Clamp(pitch, minPitch, maxPitch);
				yaw = Mathf.Clamp(yaw, minYaw, maxYaw);
				
				// Reaching any limit ends the drag, so the next frame takes the easing branch and
				// returns toward firstRotation.
				if (pitch == minPitch || pitch == maxPitch || yaw == minYaw || yaw == maxYaw) {
					isDragging = false;
					waitForReset = true;
				}
								
				rotation = Quaternion.Euler(pitch, yaw, 0);
			} else {
				// Easing by deltaTime times damping has no fixed duration: at damping 2 and 0.02
				// s, each frame closes about 4% of the remaining angle.
				rotation = Quaternion.Slerp(dragCam.transform.localRotation, Quaternion.Euler(firstRotation), Time.deltaTime * damping);
			}

			// The camera sits distance units behind the rotated forward axis from the centre, so
			// with the same rotation it faces the centre.
			Vector3 offset = rotation * new Vector3(0, 0, -distance) + new Vector3(target.localPosition.x, height.localPosition.y, target.localPosition.z);
			
            dragCam.transform.localRotation = rotation;
            dragCam.transform.localPosition = offset;
		}
	}
	
    #region CameraSetup
    /// <summary>
    /// Places the camera at an explicit pose and height, then recomputes firstRotation and distance
    /// from that pose.
    /// </summary>
    public void SetFirstPosition(Vector3 pos, Vector3 rot, float height)
	{
		isRecalc = true;
		
        dragCam.transform.localPosition = pos;
        dragCam.transform.localEulerAngles = rot;
		
		this.height.localPosition = new Vector3(0f, height, 0f);
		
		CalcFirstPosition();
	}
	
	public void CalcFirstPosition()
	{
        firstRotation = dragCam.transform.localEulerAngles;

        // Distance is measured before the camera is moved, so the camera keeps its range but is
        // set onto the orbit facing the centre, with roll dropped.
        distance = Vector3.Distance(dragCam.transform.localPosition, new Vector3(target.localPosition.x, height.localPosition.y, target.localPosition.z));
		
		pitch = firstRotation.x;
		yaw = firstRotation.y;
		
		Quaternion rotation = Quaternion.Euler(pitch, yaw, 0);

		Vector3 offset = rotation * new Vector3(0, 0, -distance) + new Vector3(target.localPosition.x, height.localPosition.y, target.localPosition.z);
		
        dragCam.transform.localRotation = rotation;
        dragCam.transform.localPosition = offset;
	
		isRecalc = false;
	}
    #endregion

    public void OnPointerDown(PointerEventData eventData)
	{
        pitch = dragCam.transform.localEulerAngles.x;
        yaw = dragCam.transform.localEulerAngles.y;
		
		// Euler angles come back in 0 to 360; mapping values above 180 to negatives (350 becomes
		// -10) lets them be clamped against limits such as minPitch -5.
		if (yaw > 180) {
			yaw -= 360;
		}
		
		if (pitch > 180) {
			pitch -= 360;
		}
		
		PublishEvent();
	}
	
	public void OnPointerUp(PointerEventData eventData)
	{
		isDragging = false;
		waitForReset = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		// After a limit is hit, drags are ignored until OnPointerUp clears waitForReset.
		if (!waitForReset) {
			isDragging = true;
			inputPitch = eventData.delta.y;
			inputYaw = eventData.delta.x;
		}
	}
	
	#region PublishEvent
	private void PublishEvent()
	{
		if (OnCameraDrag != null) {
			OnCameraDrag();
		}
	}
	#endregion
	
	
	#region OnBikeChange
	private void OnBikeChange()
	{
	    // Picks a fresh angle inside the limits on each bike or gear change, while distance keeps
	    // its current value.
	    pitch = Random.Range(minPitch, maxPitch);
        yaw = Random.Range(minYaw, maxYaw);
		
		Quaternion rotation = Quaternion.Euler(pitch, yaw, 0);

		Vector3 offset = rotation * new Vector3(0, 0, -distance) + new Vector3(target.localPosition.x, height.localPosition.y, target.localPosition.z);
		
        dragCam.transform.localRotation = rotation;
        dragCam.transform.localPosition = offset;
	}
	#endregion
	
	#region Gizmos
	private void OnDrawGizmosSelected()
	{
		if (target) {
			Gizmos.color = Color.magenta;
			Gizmos.DrawWireSphere(target.transform.position, 0.125f);
			
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(new Vector3(target.transform.position.x, height.localPosition.y, target.transform.position.z), 0.125f);
		}
	}
	#endregion
}
