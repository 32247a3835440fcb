/*
 * Makes a lake deadly only while spirits occupy it. Start picks the lake's grid rectangle from
 * lake_num. AddSpirit and RemoveSpirit keep a spirit count, and when that count leaves or returns
 * to zero they switch the object's layer and call AstarManager.ModifyGrid over the rectangle.
 * While the count is positive, any male, female or couple entering the trigger is moved onto a
 * circle around the lake and killed.
 */
using UnityEngine;

public class Lake : MonoBehaviour {

    private int lake_spiritCount;
    public int lake_num; 
    private Point lake_lowerLeft;
    private Point lake_upperRight;

    private void Start()
    {
        // A lake_num outside 0..4 leaves both corners unassigned.
        switch(lake_num)
        {
            case 0:
                this.lake_lowerLeft = new Point(1, 2);
                lake_upperRight = new Point(3, 3);
                break;
            case 1:
                this.lake_lowerLeft = new Point(2, 8);
                lake_upperRight = new Point(3, 9);
                break;
            case 2:
                this.lake_lowerLeft = new Point(5, 1);
                lake_upperRight = new Point(6, 2);
                break;
            case 3:
                this.lake_lowerLeft = new Point(5, 6);
                lake_upperRight = new Point(6, 7);
                break;
            case 4:
                this.lake_lowerLeft = new Point(8, 9);
                lake_upperRight = new Point(10, 10);
                break;
        }
    }

    public void AddSpirit()
    {
        // Only the first spirit changes the layer and grid; later ones just add to the count.
        if(lake_spiritCount<=0)
        {
            // Layer 0 is Unity's Default layer, which replaces LAKE while spirits are present.
            this.gameObject.layer = 0;
            AstarManager.current.ModifyGrid(lake_lowerLeft, lake_upperRight);
        }
        lake_spiritCount++;
    }

    public void RemoveSpirit()
    {
        lake_spiritCount--;
        if(lake_spiritCount<=0)
        {
            // Reset to 0 so an extra RemoveSpirit cannot push the count below zero; the next
            // AddSpirit then brings it to 1.
            lake_spiritCount = 0;
            this.gameObject.layer = (int)LAYERS.LAKE;
            AstarManager.current.ModifyGrid(this.lake_lowerLeft, this.lake_upperRight);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(lake_spiritCount>0)
        {
            if(col.gameObject.layer == (int)LAYERS.MALE || col.gameObject.layer == (int)LAYERS.FEMALE || col.gameObject.layer == (int)LAYERS.COUPLE)
            {
                // The victim is placed on the lake's circle before Die(true) is called.
                col.transform.position = this.transform.position + getVictimPos();
                
                int objectNum = ObjectPoolManager.current.object_nameToInt(col.name);
                HGManager.current.getHG[objectNum].Die(true);
            }
        }
    }

    private Vector3 getVictimPos()
    {
        float radius = 0;
        switch(lake_num)
        {
            case 0:
                radius = 0.6f;
                break;
            case 1:
                radius = 0.5f;
                break;
            case 2:
                radius = 0.5f;
                break;
            case 3:
                radius = 0.5f;
                break;
            case 4:
                radius = 0.8f;
                break;
        }
        // The angle is drawn uniformly around a circle of the per-lake radius. Radius 0.5 with
        // angle π gives the offset (-0.5, 0, 0), and lakes outside 0..4 get radius 0, which is the
        // centre.
        float angle = Random.Range(0 , 2 * Mathf.PI);
        return new Vector3(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle));
    }
}
