/*
 * Places the camera relative to the target each frame and sets its field of view from the target
 * Rigidbody's velocity. LateUpdate caches the target's Rigidbody and smooths tiltAngle. Update
 * does nothing until that Rigidbody is cached, XML_DB has loaded and the static g_b_RunAllow is
 * true. A one-time setup reads the sight distance, fog and view type settings. After that, the
 * CAM_VIEW_TYPE setting is read afresh every frame to pick a placement: 0–3 face along the car,
 * 10–13 are the rear-facing counterparts, and any other value leaves the transform where it was.
 */
using UnityEngine;

public class camfollow : MonoBehaviour {

    public Transform target;
    public float targetHeight = 5.5f;
    public float targetLookAtHeight = 1.5f;
    public Vector3 Offset = new Vector3(20.0f, 0.4f, 20.0f);
    private float x = 0.0f; 
    private float g_f_Yaw = 0.0f;
    public static float distance = 12.0f;
    public float distance2 = 10.0f;
    public static float CamFOV = 60.0f;
    public static Vector3 g_v3camPos = new Vector3(0.0f, 0.0f, 0.0f);
    public static Vector3 g_v3camLookAt = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 g_v3LastForward = new Vector3(0.0f, 0.0f, 0.0f);
    private int g_nViewType = 0;
    public static float g_f_CameraRotX = 0.0f;
    private bool g_b_InitG = false;
    public static float g_boostRate = 1.0f;

    private Rigidbody playerRigid;
    private float defaultHeight;

    public float height = 5.0f;
    public float heightOffset = 0.75f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    public float minimumFOV = 50.0f;
    public float maximumFOV = 70.0f;
    public float tiltAngle;
    public float maximumTilt = 15.0f;

    /// <summary>
    /// Start clears this static flag, and Update places the camera only while it is true, so a
    /// newly started camera holds still until something sets it.
    /// </summary>
    public static bool g_b_RunAllow = false;
    // Use this for initialization
    void Start () {
        g_f_CameraRotX = 0.0f;
        g_b_RunAllow = false;
    }
    void LateUpdate()
    {
        if (!target)
        {
            return;
        }

        // Reassign playerRigid if the player changes
        if (playerRigid != target.GetComponent<Rigidbody>())
        {
            playerRigid = target.GetComponent<Rigidbody>();
        }

        // Calculate the tilt angle of the camera in relation to velocity of the player
        tiltAngle = Mathf.Lerp(tiltAngle, Mathf.Clamp(target.InverseTransformDirection(playerRigid.velocity).x * 2, -35, 35), Time.deltaTime * 2);

        // Camera FOV
        float speed = playerRigid.transform.InverseTransformDirection(playerRigid.velocity).z * 3;
        // Forward speed is measured in the Rigidbody's own frame, so a negative value means
        // reversing, which uses a steeper ramp.
        if (speed < 0)
        {
            // Mathf.Lerp clamps its factor to 0..1, so reversing reaches maximumFOV at about 3.3
            // m/s; at 2 m/s the factor is 0.6, giving 50 + 0.6 × 20 = 62 with the default limits.
            GetComponent<Camera>().fieldOfView = Mathf.Lerp(minimumFOV, maximumFOV, playerRigid.velocity.magnitude * 3 / 10.0f);
        }
        else
        {
            // Forward, the ramp spans 0 to 50 m/s: at 25 m/s the factor is 0.5, giving 60 with
            // g_boostRate 1, or 77.5 with g_boostRate 1.5 because the upper limit becomes 105.
            GetComponent<Camera>().fieldOfView = Mathf.Lerp(minimumFOV, maximumFOV * g_boostRate, playerRigid.velocity.magnitude * 3 / 150.0f);
        }
    }
    void Update ()
	{
        if (!target)
            return;

        // playerRigid is assigned only in LateUpdate, so Update does nothing until LateUpdate has
        // run once with this target.
        if (!target || !playerRigid)
            return;


        if (!XML_DB.g_bLoad_Done)
        {
            return;
        }
        if (!g_b_InitG)
        {
            // This runs once per instance; later changes to the sight or fog settings are not
            // applied, although the view branches below re-read CAM_VIEW_TYPE every frame.
            g_b_InitG = true;
            CamFOV = 45.0f;
            x = 0.0f;
            g_f_Yaw = 0.0f;
            int nSight = XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.SightDist].nValue;
            // Settings 0, 1 and 2 double the far clip distance at each step; any other value keeps
            // the camera's existing far clip plane.
            if (nSight == 0)
            {
                GetComponent<Camera>().farClipPlane = 450.0f;
            }else if (nSight == 1)
            {
                GetComponent<Camera>().farClipPlane = 900.0f;
            }
            else if (nSight == 2)
            {
                GetComponent<Camera>().farClipPlane = 1800.0f;
            }

            int nFog = XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.Fog].nValue;
            if (nFog == 0)
            {
                RenderSettings.fog = false;
            }
            else
            {
                RenderSettings.fog = true;          // Fog On
                // Fog spans 10% to 80% of the far plane, for example 90 to 720 with sight setting
                // 1 (900).
                RenderSettings.fogStartDistance = GetComponent<Camera>().farClipPlane * 0.1f;
                RenderSettings.fogEndDistance = GetComponent<Camera>().farClipPlane * 0.8f;
               RenderSettings.fogDensity = 0.003f;
                RenderSettings.fogColor = new Color(0.71f, 0.71f, 0.71f, 1f);   // gray fog
                print("start " + RenderSettings.fogStartDistance.ToString() + "  end  " + RenderSettings.fogEndDistance.ToString());
            }

    
            g_nViewType = XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue;
        }
        if (!g_b_RunAllow)
            return;
        // View 0 is a damped chase camera distance2 behind the car. Each frame it closes
        // rotationDamping × deltaTime of the yaw gap, about 3 × 0.016 ≈ 5% at 60 fps, so the
        // camera lags through turns.
        if (XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue == 0)
        {
            float speed = playerRigid.transform.InverseTransformDirection(playerRigid.velocity).z * 3;
        
            float targetRotationAngle = target.eulerAngles.y;  // Target Rotation View

            float wantedHeight = target.position.y + height;
            
            float currentRotationAngle;  // Current Rotation View
            
            float currentHeight = transform.position.y;

            currentRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, targetRotationAngle, rotationDamping * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);


            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            transform.position = target.position;

            // The camera starts at the target and steps back along the damped yaw only, so the
            // car's pitch and roll do not shift it horizontally.
            transform.position -= ((currentRotation * Vector3.forward) * distance2);

            transform.position = new Vector3(transform.position.x, currentHeight + defaultHeight, transform.position.z);

            transform.LookAt(new Vector3(target.position.x, target.position.y + heightOffset, target.position.z));
            // tiltAngle is lateral velocity × 2, clamped to ±35 and smoothed in LateUpdate. Here
            // it is limited to ±10 degrees of roll, so a steady sideways 3 m/s gives 6 degrees,
            // and anything above 5 m/s pins at 10.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Clamp(tiltAngle, -10, 10));
        }
        else if (XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue == 1)
        {
            // Views 1 and 2 turn the view halfway toward the car's heading each frame. The camera
            // sits six times that blended vector ahead of the target and one unit up, looking
            // along it. The blend of two differing unit vectors is shorter than 1, which pulls the
            // camera in during turns.
            Vector3 lookAt = Vector3.Lerp(transform.forward, target.forward, 0.5f);
            Vector3 destination = (lookAt * 6) + target.position;
            destination.y ++;
            transform.position = destination;
            transform.LookAt(destination + lookAt);
            GetComponent<Camera>().nearClipPlane = 0.3f; 
        }
        else if (XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue == 2)
        {
            Vector3 lookAt = Vector3.Lerp(transform.forward, target.forward, 0.5f);
            Vector3 destination = (lookAt * 6) + target.position;
            destination.y++;
            transform.position = destination;
            // Passing the car's up vector makes this view roll with the car, whereas view 1 keeps
            // world up.
            transform.LookAt(destination + lookAt, target.up);
            GetComponent<Camera>().nearClipPlane = 0.3f;
        }
        else if (XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue == 3)
        {
            GetComponent<Camera>().nearClipPlane = 1.0f;
            float distance2 = 5;
            // Eases toward the car's yaw, taking 20% of the gap per frame regardless of frame
            // time.
            g_f_Yaw = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, 0.2f);

            transform.rotation = Quaternion.Euler(0, g_f_Yaw, 0);
            // The camera sits 5 units back along the eased yaw and targetHeight / 2.5 above the
            // target (2.2 with the default 5.5), with zero pitch and roll.
            transform.position = target.position - (transform.rotation * Vector3.forward * distance2 / 1f + new Vector3(0, -targetHeight / 2.5f, 0));
        }

        if (XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue == 10)
        {
            float speed = playerRigid.transform.InverseTransformDirection(playerRigid.velocity).z * 3;

            // This is the same damped chase as view 0, but aimed at the car's yaw plus 180, so the
            // camera settles in front of the car and looks back at it.
            float targetRotationAngle = target.eulerAngles.y + 180;  // Target Rotation View

            float wantedHeight = target.position.y + height;

            float currentRotationAngle;  // Current Rotation View

            float currentHeight = transform.position.y;

            currentRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, targetRotationAngle, rotationDamping * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);


            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            transform.position = target.position;

            transform.position -= ((currentRotation * Vector3.forward) * distance2);

            transform.position = new Vector3(transform.position.x, currentHeight + defaultHeight, transform.position.z);

            transform.LookAt(new Vector3(target.position.x, target.position.y + heightOffset, target.position.z));
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Clamp(tiltAngle, -10, 10));
        }
        else if (XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue == 11)
        {
            // Views 11 and 12 blend toward the car's backward direction, placing the camera about
            // 5 units behind and one unit up, looking away from the car; view 12 also rolls with
            // it.
            Vector3 lookAt = Vector3.Lerp(transform.forward, -target.forward, 0.5f);
            Vector3 destination = (lookAt * 5) + target.position;
            destination.y++;
            transform.position = destination;
            transform.LookAt(destination + lookAt);
            GetComponent<Camera>().nearClipPlane = 0.3f;
        }
        else if (XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue == 12)
        {
            Vector3 lookAt = Vector3.Lerp(transform.forward, -target.forward, 0.5f);
            Vector3 destination = (lookAt * 5) + target.position;
            destination.y++;
            transform.position = destination;
            transform.LookAt(destination + lookAt, target.up);
            GetComponent<Camera>().nearClipPlane = 0.3f;
        }
        else if (XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue == 13)
        {
            GetComponent<Camera>().nearClipPlane = 1.0f;
            float distance2 = 4.5f;
            g_f_Yaw = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y + 180, 0.2f);

            transform.rotation = Quaternion.Euler(0, g_f_Yaw, 0);
            // With the yaw facing backward, the camera ends up distance2 / 2 = 2.25 units ahead of
            // the car, facing it, raised by targetHeight / 4 (1.375 by default).
            transform.position = target.position - (transform.rotation * Vector3.forward * distance2 / 2.0f + new Vector3(0, -targetHeight / 4.0f, 0));
        }
	}
}
