/*
 * Moves the main camera each frame: it eases this object toward the Reaper's x and y, and once
 * zoomCheck has reached 2 it turns a two-finger pinch into orthographic size changes between 2 and
 * 5. Other scripts reach it through the static current set in Awake. They raise zoomCheck with
 * Change_zoomCheck, run CamModify as coroutines to animate size and position, test visibility with
 * camera_inScreen_judge, and toggle the grayscale effect. The visible area is computed from the
 * pixel size cached in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraManager : MonoBehaviour {

    void Awake()
    {
        cam = Camera.main;
        gray = GetComponent<GrayscaleEffect>();
        // Publishes the instance for other scripts; if two CameraManagers exist, the one whose
        // Awake runs last is kept.
        current = this;
    }
    
    public static CameraManager current;

    public GameObject Reaper;
    public float Speed=5f;

    private Camera cam;
    private Vector2 camera_pixelRef;
    private float zoomMax = 5f;
    private float zoomMin = 2f; 
    private float zoomSpeed = 0.1f;
    /// <summary>
    /// Change_zoomCheck raises this to at most 2. Pinch zoom runs only at 2, and lifting every
    /// finger resets it to 0.
    /// </summary>
    public int zoomCheck = 0;
    public bool followAble = true;
    private GrayscaleEffect gray;


    void Start(){
        camera_pixelRef = new Vector2(cam.pixelWidth, cam.pixelHeight);
    }

    void Follow()
    {
        // The target keeps the camera's own z, so only x and y follow the Reaper.
        Vector3 target = new Vector3(Reaper.transform.position.x, Reaper.transform.position.y, cam.transform.position.z); 
        if (Vector3.Magnitude(this.transform.position - target) > 0)
        {
            // The Lerp factor unscaledDeltaTime*Speed covers a fixed share of the remaining gap
            // each frame. For example, at 60 fps with Speed 5 that share is about 8%, so motion
            // slows near the Reaper and still runs while Time.timeScale is 0.
            this.transform.position = Vector3.Lerp(this.transform.position, target, Time.unscaledDeltaTime * Speed);
        }
    }
        
    void Update(){
        if(followAble){this.Follow();}
        if(zoomCheck==2){this.pinchToZoom();}
    }


    Vector2[] camera_get_screenArea(){
        Vector2 leftLower = cam.ScreenToWorldPoint(Vector2.zero);
        Vector2 rightUpper = cam.ScreenToWorldPoint(camera_pixelRef);
        return new Vector2[] {leftLower, rightUpper};
    }


    /// <summary>
    /// Compares only x and y, inclusive at the corners; converting to Vector2 drops pos.z.
    /// </summary>
    public bool camera_inScreen_judge(Vector3 pos){
        Vector2[] area = camera_get_screenArea();
        Vector2 pos2d = pos;
        if(pos2d.x>=area[0].x && pos2d.y>=area[0].y){
            if(pos2d.x<=area[1].x && pos2d.y<=area[1].y){
                return true;
            }
            else{return false;}
        }
        else{return false;}
    }

    public IEnumerator CamModify(float osize){
        float timer = 0f;
        while(timer < 1){
            // The factor is timer itself, applied to the current size each frame, so the size
            // closes in faster as timer grows. The loop ends after about one second of scaled time
            // and waits while deltaTime is 0.
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, osize, timer);
            timer+= Time.deltaTime;
            yield return null;
        }
    }

    public IEnumerator CamModify(float osize, float x, float y){
        float timer = 0f;
        // The destination z is fixed at -10, not the camera's current z.
        Vector3 destination = new Vector3(x,y,-10);
        while(timer < 1){
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, osize, timer);
            cam.transform.position = Vector3.Lerp(cam.transform.position, destination, timer);
            timer += Time.deltaTime;
            yield return null;
        }
    }

    void pinchToZoom()  
    {
         Touch[] touches = Input.touches;
         if(touches.Length == 2)
         {
             Vector2 prevDist0 = touches[0].position - touches[0].deltaPosition;
             Vector2 prevDist1 = touches[1].position - touches[1].deltaPosition;
             // The previous positions are current position minus deltaPosition, and difference is
             // the old spread minus the new one. Spreading the fingers 40 pixels further apart
             // gives -40, which lowers the size by 4 before clamping.
             float difference = (prevDist0 - prevDist1).magnitude - (touches[0].position - touches[1].position).magnitude;

             float size = cam.orthographicSize;
             // Acts only when the size is already in [2,5], so a size set outside that range by
             // CamModify is left alone.
             if(size>=zoomMin  &&  size<=zoomMax)
             {
                 size+= difference * zoomSpeed;
                 size =  Mathf.Clamp(size, zoomMin, zoomMax);
                 cam.orthographicSize = size;         
             }
         }
        else if(touches.Length == 0)
        {
            zoomCheck=0;
        }
    }

    public void Change_zoomCheck(int num = 1)
    {
        // The default adds 1 and the result is clamped to 0..2, so two calls reach 2 and a
        // negative num lowers the value.
        zoomCheck += num;
        zoomCheck = Mathf.Clamp(zoomCheck, 0, 2);
    }

    public void BecomeGray()
    {
        gray.enabled = !gray.enabled;
    }
}
