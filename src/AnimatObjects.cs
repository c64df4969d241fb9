/*
 * Runs up to three endless DOTween loops, each chosen by an inspector flag when Start runs:
 * swapping this object's renderer between two materials, pulsing a separate area's scale, and
 * raising another object before snapping it back. Each loop is a chain of tweens whose last
 * OnComplete calls the same method again. Start must capture the current scale before
 * BlinkingObject runs, because the blink tweens use that captured value.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AnimatObjects : MonoBehaviour
{                 
    MeshRenderer blinkObject;
    public Material mat1,mat2;
    [Header("Only use for animate Area")]
    public bool animatPointingArea;
    public GameObject anayEmptyGameObject, animateArea;

    [Header("Animate Object up and down")]
    public bool animatUpDown;
    public GameObject animateObject;

    [Header("Only use for blinking objects")]
    public bool blinking = true;
    
    /// <summary>
    /// The default 1s are overwritten in Start with the object's own local scale. The blink tweens
    /// therefore scale to the size the object already has, leaving it visually unchanged, and act
    /// only as 0.2 s timers.
    /// </summary>
    float xValue = 1, zValue = 1, yValue = 1;
    /// <summary>
    /// animateValue is the low end of the area pulse, so by default the area goes from scale 1 down
    /// to 0.8. moveValue is the local Y that the bobbing object rises to.
    /// </summary>
    public float animateValue = 0.8f, moveValue = 0.44f; 
    /// <summary>
    /// Start reads the scale and the renderer before it kicks off the looping tweens.
    /// </summary>
    void Start()
    {
        xValue = gameObject.transform.localScale.x;
        zValue = gameObject.transform.localScale.z;
        yValue = gameObject.transform.localScale.y;

        blinkObject = gameObject.GetComponent<MeshRenderer>();
        if (blinking)
        {
            BlinkingObject();
        }
        if(animatPointingArea)
        {
            PointingArea();
        }
		if(animatUpDown)
        {
            AnimateUpDown();
        }
    }

    public void BlinkingObject()
    {
		// The flag is checked on every cycle. Clearing it at runtime lets the current cycle finish
		// on mat1, and the next recursive call then returns.
		if(!blinking)
		{
           return;
        }
        gameObject.transform.DOScale(new Vector3(xValue, yValue, zValue), .2f).OnComplete(delegate
		{           
			blinkObject.material = mat2;
			gameObject.transform.DOScale(new Vector3(xValue, yValue, zValue), .2f).OnComplete(delegate
		   {
				blinkObject.material = mat1;
				BlinkingObject();
			});
		});
    }

  
    void PointingArea()
    {
		// A float DOScale scales all three axes uniformly: first to 1, then down to animateValue,
		// taking 0.2 s each.
		animateArea.transform.DOScale(1, .2f).OnComplete(delegate
		{
           animateArea.transform.DOScale(animateValue, .2f).OnComplete(delegate
			{
				PointingArea();
			});
		});
    }
   
    void AnimateUpDown()
    {   
        animateObject.transform.DOLocalMoveY(moveValue, 1.5f).OnComplete(delegate
        {
            // The zero-duration tween snaps the object back to local Y 0 and then restarts the 1.5
            // s rise. The motion is therefore one-directional, not a swing.
            animateObject.transform.DOLocalMoveY(0, 0).OnComplete(delegate
            {
                AnimateUpDown();
            });
        });
    }

}
