using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a three-digit loading counter by shifting texture offsets on a strip of ten digits, one
/// tenth of the texture per digit.
/// </summary>
public class ProgressLoader : MonoBehaviour {

    GameObject letter_1;
    GameObject letter_2;
    GameObject letter_3;
    GameObject[] letters = new GameObject[3];

    float startTime;

    // the level to be loaded
    public string LevelToLoad;

    // the operation
    public AsyncOperation loadOp;

    public string percentPrefix;
    public string levelName;

    public float waitTimeSeconds = 3.0f;
    bool showDigits = true;

    void Awake() {
        letter_1 = GameObject.Find("ProgressDummy1");
        letter_2 = GameObject.Find("ProgressDummy2");
        letter_3 = GameObject.Find("ProgressDummy3");

        letters[0] = letter_1;
        letters[1] = letter_2;
        letters[2] = letter_3;

        //Count in steps to 100%
        StartCoroutine(startTimer(101, 0.0001f));

    }

    float x = -0.1f;
    float percentage;

    void loopThrough() {
        //this is the hundreds digit, it is only shown at 100%
        letter_1.renderer.enabled = false;
        //this is alwas the right most digit, because it will alwas display ones
        letter_3.renderer.material.SetTextureOffset("_MainTex", new Vector2(percentage / 10, 0));

        //for the toher digits it our percentage is a modula of 10 we shuld update
        if (percentage % 10 == 0) {
            x = x + 0.1f;
            if (x < 1) {
                letter_2.renderer.material.SetTextureOffset("_MainTex", new Vector2(x, 0));
            }
        }
        // At 100 the hundreds digit becomes visible showing 1 and the tens digit is set back to 0.
        if (percentage == 100 && showDigits) {
            letter_1.renderer.enabled = true;
            letter_1.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.1f, 0));
            letter_2.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0));
        }
    }

    IEnumerator startTimer(int countTo, float time) {
        for (int i = 0; i < countTo; i++) {
            percentage = i;
            yield return new WaitForSeconds(time);
        }
    }

    // wait for the specified amout of time before starting to load the level
    // normally you wouldn't have this feature, but it's useful for testing
    IEnumerator Start() {
        startTime = Time.time;
        yield return new WaitForSeconds(waitTimeSeconds);

        loadOp = Application.LoadLevelAsync(LevelToLoad);
        // Once loading starts all digits are hidden and showDigits is cleared, so the 100 percent
        // display is never shown again.
        letter_3.renderer.enabled = letter_2.renderer.enabled = letter_1.renderer.enabled = showDigits = false;
        yield return loadOp;
    }

    void Update() {
        loopThrough();
    }



}
