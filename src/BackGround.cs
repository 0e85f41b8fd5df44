/*
 * Scrolls a layered background endlessly. Each layer's parent is pushed right in small fixed
 * steps, and once the parent passes a threshold, one of its tiles is moved further left so it
 * comes into view next. Start caches every layer and tile. StartAllAnim and StopAllAnim then start
 * and stop the five parent coroutines by name. The coroutines check their parent for null, so one
 * started before Start has run ends at once. Each layer keeps its own screen counter, and the
 * counters are never reset, so scrolling resumes from where it stopped.
 */
using UnityEngine;
using System.Collections;

public class BackGround : MonoBehaviour {

    private  GameObject Grass1, TrackParent, Track1, Track2, Track3, Grass3Parent, Grass31, Grass32,Grass2Parent ,Grass21 , Grass22,TreeParent,Tree1, Tree2, BaseParent, Base1, Base2 ;

    /// <summary>
    /// Width added to Grass1 on each step of Grass1Anim.
    /// </summary>
    private float speedgrass1 = 9f;
    /// <summary>
    /// Each counter starts at 1 and goes up by one each time its layer passes a threshold; it sets
    /// both the next threshold and the next tile position.
    /// </summary>
    private int currentTrackScreen = 1;
    private int currentBaseScreen = 1;
    private int currentGrass2Screen = 1;
    private int currentGrass3Screen = 1;
    private int currentTreeScreen = 1;
    /// <summary>
    /// Spacing between the two Grass2 tiles, used in place of the literal spacing the other layers
    /// use.
    /// </summary>
    private float diffX = 1196f;
	/// <summary>
	/// Holds the track tile last chosen, 0 to 2.
	/// </summary>
	private int trackTile = 1;
    // Use this for initialization
    void Start () {

        

        Grass1 = transform.FindChild("grass1").gameObject;

        TrackParent = transform.FindChild("GrassP").gameObject;
        Track1 = TrackParent.transform.FindChild("grass1").gameObject;
        Track2 = TrackParent.transform.FindChild("grass2").gameObject;
        Track3 = TrackParent.transform.FindChild("grass3").gameObject;

        Grass3Parent = transform.FindChild("Grass3P").gameObject;
        Grass31 = Grass3Parent.transform.FindChild("grass1").gameObject;
        Grass32 = Grass3Parent.transform.FindChild("grass2").gameObject;

        Grass2Parent = transform.FindChild("Grass2P").gameObject;
        Grass21 = Grass2Parent.transform.FindChild("grass1").gameObject;
        Grass22 = Grass2Parent.transform.FindChild("grass2").gameObject;

        TreeParent = transform.FindChild("TreeP").gameObject;
        Tree1 = TreeParent.transform.FindChild("trees1").gameObject;
        Tree2 = TreeParent.transform.FindChild("trees2").gameObject;

        BaseParent = transform.FindChild("BaseP").gameObject;
        Base1 = BaseParent.transform.FindChild("base1").gameObject;
        Base2 = BaseParent.transform.FindChild("base2").gameObject;

    }



    IEnumerator Grass1Anim()
    {
        while (true)
        {
            Vector2 size = Grass1.GetComponent<RectTransform>().sizeDelta;
            // Once the width reaches 2000, it drops back to 1200 and then gets the step added, so
            // the next width is 1209.
            if (size.x >= 2000f)
            {
                size = new Vector2(1200f, size.y);
            }
            Grass1.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x+=speedgrass1, size.y);

            // WaitForSeconds cannot resume twice in one frame, so the real step rate is at most
            // one step per frame and depends on frame rate.
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator TrackAnimNew()
    {
        if (TrackParent != null)
        {
            while (true)
            {
                Vector2 position = TrackParent.GetComponent<RectTransform>().anchoredPosition;
                // Three tiles are spaced 1020 apart, and currentTrackScreen % 3 picks which tile moves
                // to -(currentTrackScreen+1)*1020. At 512 tile 1 goes to -2040, at 1532 tile 2 goes to
                // -3060, and at 2552 tile 3 goes to -4080.
                if (position.x >= (512 + 1020 * (currentTrackScreen-1)))
                {
					trackTile = currentTrackScreen % 3;
					if (trackTile == 1) 
					{
						Track1.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-((currentTrackScreen + 1) * 1020), 0);
					} 
					else if (trackTile == 2) 
					{
						Track2.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-((currentTrackScreen + 1) * 1020), 0);
					}
					else if (trackTile == 0) 
					{
						Track3.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-((currentTrackScreen + 1) * 1020), 0);
					}
                    // Incremented after the move, so each threshold crossing recycles exactly one
                    // tile.
                    currentTrackScreen++;
                }
                // The parent gains 5 units per step, and this is written after any tile move, so a
                // recycled tile is already in place for this step.
                TrackParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(position.x+=5, position.y);
                yield return new WaitForSeconds(0.01f);
            }
        }
    }
    

    IEnumerator Grass3AnimNew()
    {
        if (Grass3Parent != null)
        {
            while (true)
            {
                Vector2 position = Grass3Parent.GetComponent<RectTransform>().anchoredPosition;
                // Starting at 1, when x reaches 1910 the counter becomes 2 (even) and Grass31
                // moves to -3820. At 3820 it becomes 3 (odd) and Grass32 moves to -5730. The two
                // tiles leapfrog this way.
                if (position.x >= (currentGrass3Screen * 1910))
                {
                    currentGrass3Screen++;
                    if ((currentGrass3Screen % 2) == 0)
                    {
                        Grass31.GetComponent<RectTransform>().anchoredPosition = new Vector2(-((currentGrass3Screen) * 1910), 0);
                    }
                    else
                    {
                        Grass32.GetComponent<RectTransform>().anchoredPosition = new Vector2(-((currentGrass3Screen) * 1910), 0);
                    }
                }
                // 4 units every 0.015s, slower than the track's 5 every 0.01s.
                Grass3Parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(position.x+=4, position.y);
                yield return new WaitForSeconds(0.015f);
            }
        }
    }

    IEnumerator Grass2AnimNew()
    {
        if (Grass2Parent != null)
        {
            while (true)
            {
                Vector2 position = Grass2Parent.GetComponent<RectTransform>().anchoredPosition;
                // Same leapfrog as Grass3 with 1196 spacing: at 1196 Grass21 moves to -2392, and
                // at 2392 Grass22 moves to -3588.
                if (position.x >= (currentGrass2Screen * diffX))
                {
                    currentGrass2Screen++;
                    if ((currentGrass2Screen % 2) == 0)
                    {
                        Grass21.GetComponent<RectTransform>().anchoredPosition = new Vector2(-((currentGrass2Screen) * diffX), 0);
                    }
                    else
                    {
                        Grass22.GetComponent<RectTransform>().anchoredPosition = new Vector2(-((currentGrass2Screen) * diffX), 0);
                    }
                }
                Grass2Parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(position.x+=3, position.y);
                yield return new WaitForSeconds(0.015f);
            }
        }
    }

    IEnumerator TreeAnimNew()
    {
        if (TreeParent != null)
        {
            while (true)
            {
                Vector2 position = TreeParent.GetComponent<RectTransform>().anchoredPosition;
                if (position.x >= (currentTreeScreen * 1910))
                {
                    currentTreeScreen++;
                    if ((currentTreeScreen % 2) == 0)
                    {
                        Tree1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-((currentTreeScreen) * 1910), 0);
                    }
                    else
                    {
                        Tree2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-((currentTreeScreen) * 1910), 0);
                    }
                }
                // One unit per step, the slowest layer, so trees recycle far less often than the
                // other layers.
                TreeParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(position.x+=1, position.y);
                yield return new WaitForSeconds(0.01f);
            }
        }
    }
    IEnumerator BaseAnimNew()
    {
        
        if (BaseParent != null)
        {
            while (true)
            {
                Vector2 position = BaseParent.GetComponent<RectTransform>().anchoredPosition;
                // Two tiles 1200 apart: at 1200 Base1 moves to -2400, and at 2400 Base2 moves to
                // -3600.
                if (position.x >= (currentBaseScreen * 1200))
                {
                    currentBaseScreen++;
                    if ((currentBaseScreen % 2) == 0)
                    {
                        Base1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-((currentBaseScreen) * 1200), 0);
                    }else
                    {
                        Base2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-((currentBaseScreen) * 1200), 0);
                    }                    
                }
                BaseParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(position.x += 4, position.y);
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    public void StopAllAnim()
    {
        // Stops only coroutines started through the string overload, which is how StartAllAnim
        // starts them; positions and counters are left as they are.
        StopCoroutine("TrackAnimNew");
        StopCoroutine("BaseAnimNew");
        StopCoroutine("Grass2AnimNew");
        StopCoroutine("Grass3AnimNew");
        StopCoroutine("TreeAnimNew");
    }

    /// <summary>
    /// Each call starts new instances even if earlier ones are still running, so calling twice
    /// without StopAllAnim in between moves every layer twice per step. Grass1Anim is neither
    /// started here nor stopped by StopAllAnim.
    /// </summary>
    public void StartAllAnim()
    {
        speedgrass1 = 9f;
        StartCoroutine("TrackAnimNew");
        StartCoroutine("BaseAnimNew");
        StartCoroutine("Grass2AnimNew");
        StartCoroutine("Grass3AnimNew");
        StartCoroutine("TreeAnimNew");
    }
}
