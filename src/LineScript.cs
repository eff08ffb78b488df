/*
 * Rotates and stretches a line sprite from its parent pivot toward the mouse, capped at the
 * logic's maxlength. The line follows the cursor while two is set or the logic is neither hovering
 * nor moveReady; with two set, the angle is snapped to 45 degrees and a clone line is drawn too.
 * When following stops, the line snaps once to the picked points at full length, and while
 * hovering it reports its drawn length as logic.dis.
 */
using UnityEngine;

public class LineScript : MonoBehaviour
{
    public LogicScript logic;
    public float maxlength;
    public Transform spot;
    public Transform pivot;
    public SpriteRenderer sprite;
    public Sprite arrow;
    public bool two;
    public GameObject clone;
    public Transform spot2;
    public Transform pivot2;
    public SpriteRenderer sprite2;

    public float length;
    public Vector3 angle;
    /// <summary>
    /// Set after each following frame, so the snap-back branch runs only once after following ends.
    /// </summary>
    public bool locked = false;
    // Start is called before the first frame update
    void Start(){
        logic = GameObject.FindGameObjectWithTag("Logic").GetComponent<LogicScript>();
        maxlength = logic.maxlength;
        FindComps();
    }
    // Update is called once per frame
    void Update(){
        // && binds tighter than ||, so this reads as two || (!hovering && !moveReady).
        if(two || !logic.hovering && !logic.moveReady){
            DiscoverPosition();
            if(two){
                angle = FindClosestDir(angle);                
                Actualise(pivot2, spot2, clone.transform, sprite2);
            }
            Actualise(pivot, spot, transform, sprite);
            locked = true;
        } else if(locked) {
            length = maxlength;
            angle = logic.board.FindAngle(logic.picked1, logic.picked2);
            Actualise(pivot, spot, transform, sprite);


            locked = false;
        }

        if (logic.hovering){
            Vector3 mousePosition = Input.mousePosition;
            mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
            
            Vector2 point = pivot.position - mousePosition;
            length = Mathf.Sqrt(Mathf.Pow(point.x, 2) + Mathf.Pow(point.y, 2));
            
            if(length > maxlength){
                length = maxlength;
            }
            // The world length of the drawn line is the unscaled half-width times length times 2.
            // For example, an extent of 0.5 with length 3 gives 3.
            logic.dis = sprite.sprite.bounds.extents.x*length*2;
        }
    }

    public void DiscoverPosition(){        
        Vector3 mousePosition = Input.mousePosition;
        mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
        mousePosition.z = -1;
        
        Vector2 point = pivot.position - mousePosition;
        length = Mathf.Sqrt(Mathf.Pow(point.x, 2) + Mathf.Pow(point.y, 2));

        // Asin only covers -90 to 90 degrees, so the sign of point.y picks the half-plane. For
        // example, point (0,-1), with the cursor above, gives 90, and point (0,1) gives -90.
        if(point.y < 0){
            angle = new Vector3(0, 0, Mathf.Asin(point.x/length)*Mathf.Rad2Deg + 90);
        }else{
            angle = new Vector3(0, 0, -(Mathf.Asin(point.x/length)*Mathf.Rad2Deg + 90));
        }
        // The angle was computed from the unclamped length; only the stored length is capped.
        if(length > maxlength){
            length = maxlength;    
        }
    }

    public void Actualise(Transform Pivot, Transform Spot, Transform ThisT, SpriteRenderer ThisS){
        Pivot.eulerAngles = angle;
        // The sprite is scaled by length along x, so centring it at half that width keeps one end
        // on the pivot, with the spot at the far end.
        Spot.localPosition = new Vector3((ThisS.sprite.bounds.extents.x)*length*2, 0, 0);
        ThisT.localPosition = new Vector3(ThisS.sprite.bounds.extents.x*length, 0, 0);
        ThisT.localScale = new Vector2(length, .2f);
    }
    public void FindComps(){
        pivot = gameObject.transform.parent;
        // Depends on the hierarchy: the parent is the pivot, and the pivot's child at index 1 is
        // the end spot.
        spot = pivot.transform.GetChild(1);
        sprite = gameObject.GetComponent<SpriteRenderer>();
    }
    public void FindComps2(GameObject line){
        pivot2 = line.transform.parent;
        spot2 = pivot2.transform.GetChild(1);
        sprite2 = line.GetComponent<SpriteRenderer>();
    }
    public void Spot(SpriteRenderer TSprite){
        TSprite.sprite = arrow;
        TSprite.transform.localScale = new Vector3(.3f, .4f, 0);
    }

    public Vector3 FindClosestDir(Vector3 angle){
        // Rounds to the nearest multiple of 45. For example, 100/45 is about 2.22, which rounds to
        // 2, giving 90.
        return new Vector3(0, 0, Mathf.Round(angle.z/45) * 45);
    }
}
