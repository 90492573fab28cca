/*
 * Plays a chase animation over eleven UI light images when X is pressed. Each step lights a group
 * by setting the onLight sprite, then wait holds that group for the step time and switches all
 * eleven to offLight, so only the current group is lit. After two round trips along the row,
 * allFlash and wait blink the whole row three times.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class _lightFlash : MonoBehaviour
{
    /// <summary>
    /// onLight and offLight are the two sprites swapped onto each light's Image; every LightN
    /// object needs an Image component, because GetComponent&lt;Image&gt;() is called on it at each
    /// step and setting sprite on a missing one throws.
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

    /// <summary>
    /// _int holds the first instance created; Awake never replaces it.
    /// </summary>
    public static _lightFlash _int;

    void Awake()
    {
        if (_int == null)
        {
            _int = this;
        }
    }
    private void Update()
    {

        // Each X press starts another run without stopping earlier ones, so two runs can write to
        // the same images at once and their on and off steps interleave.
        if (Input.GetKeyDown(KeyCode.X))
        {
            StartCoroutine(twoFlash());

        }
    }
    /// <summary>
    /// Runs flashFunction once with a 0.05 s step; yielding the nested IEnumerator makes Unity run
    /// it to completion before twoFlash ends.
    /// </summary>
    public IEnumerator twoFlash()
    {

        yield return flashFunction(.05f);

    }
    /// <summary>
    /// The lit group moves as a band of up to six lights: 1, then 1-3, 1-5, 2-7, 4-9, 6-11, 8-11,
    /// 10-11, and the same in reverse. With 32 step waits at 0.05 s the sweeps take about 1.6 s,
    /// and the closing dark pause and blinks add about 2.2 s more, so one run lasts about 3.8 s.
    /// </summary>
    IEnumerator flashFunction(float time)
    {
        // Light1 alone starts the band at the first end of the row.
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

        // 6-11 is the band at the far end; from here the groups shrink toward Light10 and Light11.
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

        // Two waits in a row leave the row dark for one extra step at the far end before the band
        // turns back.
        yield return wait(time);
        yield return wait(time);

        Light10.GetComponent<Image>().sprite = onLight;
        Light11.GetComponent<Image>().sprite = onLight;

        yield return wait(time);

        // The band grows back from the far end toward Light1 through the same groups in reverse
        // order.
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

        // Light1 alone marks the turn at the first end; the second round trip then begins with the
        // same groups as the first.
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
        // All lights are already off here, so wait(0.2f) and the WaitForSeconds keep the row dark
        // for about 0.4 s before the blinks.
        yield return wait(0.2f);
        yield return new WaitForSeconds(0.2f);
        // Each blink: allFlash lights all eleven and yields one frame, wait(0.4f) keeps them lit
        // for 0.4 s then turns them off, and the 0.2 s wait holds the dark; this pattern repeats
        // three times.
        yield return allFlash();
        yield return wait(0.4f);
        yield return new WaitForSeconds(0.2f);
        yield return allFlash();
        yield return wait(.4f);
        yield return new WaitForSeconds(0.2f);
        yield return allFlash();
        yield return wait(.4f);
        yield return new WaitForSeconds(0.2f);

    }
    /// <summary>
    /// Waits first and clears afterwards, so the lights set just before the call stay lit for the
    /// whole step time and then all eleven switch to offLight.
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
    /// yield return 0 pauses for one frame after the sprites are set, so a caller that yields
    /// allFlash resumes on the next frame.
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
    /// Sets all eleven lights to offLight at once and yields one frame, the reverse of allFlash.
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
