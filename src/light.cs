/*
 * Runs a chase animation over eleven UI light images when X is pressed, with a 0.12 s step, one
 * round trip along the row, and three long blinks of the whole row at the end. Each step lights a
 * group with onLight and wait clears all eleven to offLight after the step time. twoFlash plays
 * flashFunction fully, then starts a second independent run, and a new X press stops everything
 * and restarts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class light : MonoBehaviour
{
    /// <summary>
    /// Every LightN object needs an Image component, since its sprite is set through
    /// GetComponent&lt;Image&gt;() at each step.
    /// </summary>
    public Sprite onLight;
    public Sprite offLight;
    public GameObject Light1;
    public GameObject Light2;
    public GameObject Light3;
    public GameObject Light4;
    public GameObject Light5;
    public GameObject Light6;
    public GameObject Light7;
    public GameObject Light8;
    public GameObject Light9;
    public GameObject Light10;
    public GameObject Light11;

    public static light _int;

    /// <summary>
    /// Only the first instance is stored in _int; later ones leave it unchanged.
    /// </summary>
    void Awake()
    {
        if (_int == null)
        {
            _int = this;
        }
    }
    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.X))
        {
           // StopAllCoroutines ends every coroutine this component started, including a second run
           // launched by twoFlash, so each press restarts the show from Light1; lights lit at that
           // moment stay lit until the next wait clears them.
           StopAllCoroutines();
           StartCoroutine(twoFlash());
            
        }
    }
    /// <summary>
    /// The first run is yielded, so twoFlash waits for it; the second is started with
    /// StartCoroutine and runs on its own after twoFlash returns, so the show plays twice back to
    /// back.
    /// </summary>
    public IEnumerator twoFlash()
    {
        yield return flashFunction(.12f);
        StartCoroutine(flashFunction(.12f));
    }
    /// <summary>
    /// Band: 1, 1-3, 1-5, 2-7, 4-9, 6-11, 8-11, 10-11, then back to 1. 16 step waits at 0.12 s take
    /// about 1.92 s; the 0.4 s dark pause and three blinks of 1 s lit plus 0.6 s dark add 5.2 s, so
    /// one run lasts about 7.1 s and twoFlash about 14.2 s.
    /// </summary>
    IEnumerator flashFunction(float time)
    {
        Light1.GetComponent<Image>().sprite = onLight;

        yield return wait(time);

        Light1.GetComponent<Image>().sprite = onLight;
        Light2.GetComponent<Image>().sprite = onLight;
        Light3.GetComponent<Image>().sprite = onLight;

    
        yield return wait(time);

        Light1.GetComponent<Image>().sprite = onLight;
        Light2.GetComponent<Image>().sprite = onLight;
        Light3.GetComponent<Image>().sprite = onLight;
        Light4.GetComponent<Image>().sprite = onLight;
        Light5.GetComponent<Image>().sprite = onLight;


        yield return wait(time);

        Light2.GetComponent<Image>().sprite = onLight;
        Light3.GetComponent<Image>().sprite = onLight;
        Light4.GetComponent<Image>().sprite = onLight;
        Light5.GetComponent<Image>().sprite = onLight;
        Light6.GetComponent<Image>().sprite = onLight;
        Light7.GetComponent<Image>().sprite = onLight;
    
        yield return wait(time);

        Light4.GetComponent<Image>().sprite = onLight;
        Light5.GetComponent<Image>().sprite = onLight;
        Light6.GetComponent<Image>().sprite = onLight;
        Light7.GetComponent<Image>().sprite = onLight;
        Light8.GetComponent<Image>().sprite = onLight;
        Light9.GetComponent<Image>().sprite = onLight;
     

        yield return wait(time);

        Light6.GetComponent<Image>().sprite = onLight;
        Light7.GetComponent<Image>().sprite = onLight;
        Light8.GetComponent<Image>().sprite = onLight;
        Light9.GetComponent<Image>().sprite = onLight;
        Light10.GetComponent<Image>().sprite = onLight;
        Light11.GetComponent<Image>().sprite = onLight;
    

        yield return wait(time);

        Light8.GetComponent<Image>().sprite = onLight;
        Light9.GetComponent<Image>().sprite = onLight;
        Light10.GetComponent<Image>().sprite = onLight;
        Light11.GetComponent<Image>().sprite = onLight;

        yield return wait(time);

        Light10.GetComponent<Image>().sprite = onLight;
        Light11.GetComponent<Image>().sprite = onLight;
    
        // The repeated wait leaves the row dark for one step before the band turns back from the
        // far end.
        yield return wait(time);
        yield return wait(time);
      

            Light10.GetComponent<Image>().sprite = onLight;
            Light11.GetComponent<Image>().sprite = onLight;

        yield return wait(time);

        Light8.GetComponent<Image>().sprite = onLight;
        Light9.GetComponent<Image>().sprite = onLight;
        Light10.GetComponent<Image>().sprite = onLight;
        Light11.GetComponent<Image>().sprite = onLight;

        yield return wait(time);

        Light6.GetComponent<Image>().sprite = onLight;
        Light7.GetComponent<Image>().sprite = onLight;
        Light8.GetComponent<Image>().sprite = onLight;
        Light9.GetComponent<Image>().sprite = onLight;
        Light10.GetComponent<Image>().sprite = onLight;
        Light11.GetComponent<Image>().sprite = onLight;

        yield return wait(time);

        Light4.GetComponent<Image>().sprite = onLight;
        Light5.GetComponent<Image>().sprite = onLight;
        Light6.GetComponent<Image>().sprite = onLight;
        Light7.GetComponent<Image>().sprite = onLight;
        Light8.GetComponent<Image>().sprite = onLight;
        Light9.GetComponent<Image>().sprite = onLight;
       

        yield return wait(time);

        Light2.GetComponent<Image>().sprite = onLight;
        Light3.GetComponent<Image>().sprite = onLight;
        Light4.GetComponent<Image>().sprite = onLight;
        Light5.GetComponent<Image>().sprite = onLight;
        Light6.GetComponent<Image>().sprite = onLight;
        Light7.GetComponent<Image>().sprite = onLight;
    
        yield return wait(time);
        Light1.GetComponent<Image>().sprite = onLight;
        Light2.GetComponent<Image>().sprite = onLight;
        Light3.GetComponent<Image>().sprite = onLight;
        Light4.GetComponent<Image>().sprite = onLight;
        Light5.GetComponent<Image>().sprite = onLight;
      

        yield return wait(time);
        Light1.GetComponent<Image>().sprite = onLight;
        Light2.GetComponent<Image>().sprite = onLight;
        Light3.GetComponent<Image>().sprite = onLight;
       

        yield return wait(time);
        // Light1 alone closes the sweep; wait(.2f) shows it for 0.2 s and then clears it, and the
        // next WaitForSeconds holds the row dark for another 0.2 s.
        Light1.GetComponent<Image>().sprite = onLight;

     

        yield return wait(.2f);
        yield return new WaitForSeconds(.2f);
        // Each blink: all eleven on for one frame plus 1 s, then off and dark for 0.6 s; three
        // blinks in a row.
        yield return allFlash();
        yield return wait(1f);
        yield return new WaitForSeconds(.6f);
        yield return allFlash();
        yield return wait(1f);
        yield return new WaitForSeconds(.6f);
        yield return allFlash();
        yield return wait(1f);
        yield return new WaitForSeconds(.6f);
    }
    /// <summary>
    /// Waits before clearing, so whatever was lit just before the call stays on for the full time,
    /// then all eleven go to offLight.
    /// </summary>
    IEnumerator wait(float time)
    {
        yield return new WaitForSeconds(time);
        //offLight

        Light1.GetComponent<Image>().sprite = offLight;
        Light2.GetComponent<Image>().sprite = offLight;
        Light3.GetComponent<Image>().sprite = offLight;
        Light4.GetComponent<Image>().sprite = offLight;
        Light5.GetComponent<Image>().sprite = offLight;
        Light6.GetComponent<Image>().sprite = offLight;
        Light7.GetComponent<Image>().sprite = offLight;
        Light8.GetComponent<Image>().sprite = offLight;
        Light9.GetComponent<Image>().sprite = offLight;
        Light10.GetComponent<Image>().sprite = offLight;
        Light11.GetComponent<Image>().sprite = offLight;
    }
    /// <summary>
    /// Lights all eleven and yields a single frame, so a caller yielding it resumes on the next
    /// frame.
    /// </summary>
    IEnumerator allFlash()
    {
        Light1.GetComponent<Image>().sprite = onLight;
        Light2.GetComponent<Image>().sprite = onLight;
        Light3.GetComponent<Image>().sprite = onLight;
        Light4.GetComponent<Image>().sprite = onLight;
        Light5.GetComponent<Image>().sprite = onLight;
        Light6.GetComponent<Image>().sprite = onLight;
        Light7.GetComponent<Image>().sprite = onLight;
        Light8.GetComponent<Image>().sprite = onLight;
        Light9.GetComponent<Image>().sprite = onLight;
        Light10.GetComponent<Image>().sprite = onLight;
        Light11.GetComponent<Image>().sprite = onLight;
        yield return 0;
    }
    /// <summary>
    /// Turns all eleven off and yields a single frame, the reverse of allFlash.
    /// </summary>
    IEnumerator allClose()
    {
        Light1.GetComponent<Image>().sprite = offLight;
        Light2.GetComponent<Image>().sprite = offLight;
        Light3.GetComponent<Image>().sprite = offLight;
        Light4.GetComponent<Image>().sprite = offLight;
        Light5.GetComponent<Image>().sprite = offLight;
        Light6.GetComponent<Image>().sprite = offLight;
        Light7.GetComponent<Image>().sprite = offLight;
        Light8.GetComponent<Image>().sprite = offLight;
        Light9.GetComponent<Image>().sprite = offLight;
        Light10.GetComponent<Image>().sprite = offLight;
        Light11.GetComponent<Image>().sprite = offLight;
        yield return 0;
    }
}
