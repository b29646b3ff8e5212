/*
 * Loads saved data, then after a one-second pause fades AlphaImage from transparent toward opaque
 * over about one second. It waits another second and loads the next scene by build index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DemoSplashLoad : MonoBehaviour {

    public Image AlphaImage;

    private float alpha;

    public bool TestMode = true;

    void Start() {
        SaveData.Load();
        StartCoroutine(LoadLevel());
        alpha = 0;
    }

    IEnumerator LoadLevel() {
        Color c = AlphaImage.color;
        c.a = alpha;
        AlphaImage.color = c;
        yield return new WaitForSeconds(1);

        while (alpha != 1) {
            c.a = alpha;
            AlphaImage.color = c;
            alpha += Time.deltaTime;
            // The clamp lands alpha exactly on 1, which is what lets the loop's inequality test
            // end.
            alpha = Mathf.Clamp(alpha, 0, 1);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1);
        Application.LoadLevel(Application.loadedLevel + 1);
    }

}
