/*
 * Repositions game-over UI elements for the current language. Both public methods take the
 * (language, term, object) arguments of Localize's callback event, so they can be wired to it.
 * Each language has its own x position for the label image, and any language other than the five
 * listed uses the English layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILocalizeCtrl : MonoBehaviour
{	
	private const float xFr = 350;
	private const float xJa = 311;
	private const float xKo = 309;
	private const float xZh = 309;
	private const float xEn = 264;
	private const float xPo = 346;
	private const float TextDx = -40f;
	public Text toGoCoinText;
	public Image toGoCoinImage;
	public Image toGoLbImage;
	public Image playAgainImage;

	void SetUIPos(GameObject obj,Vector2 pos)
	{
		obj.GetComponent<RectTransform>().anchoredPosition = pos;
	}

    void SetUIPosWithUI(Graphic g, float fromX, float fromWidth,float dx,float y)
    {
        // Places g to the left of a text: x is the text's x minus its preferred width minus a gap.
        // Example: a text at -153 with preferred width 60 and gap 28 puts g at -241.
        float x = fromX - fromWidth - dx;
        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);

    }

	public void ToGO(SystemLanguage language,string term,UnityEngine.Object obj)
	{
		if (language == SystemLanguage.French) {
			SetUIPos(toGoLbImage.gameObject, new Vector2(xFr,0));
			// The text is moved before its x is read on the next line, so the image position is
			// computed from the new x.
			SetUIPos (toGoCoinText.gameObject,new Vector2 (-153,-11));
            SetUIPosWithUI(toGoCoinImage, toGoCoinText.GetComponent<RectTransform>().anchoredPosition.x, toGoCoinText.preferredWidth, 28, 0);
		} else if (language == SystemLanguage.Japanese) {
			// For Japanese the coin image takes the fixed x and the label image is placed from the
			// text, the reverse of the other branches.
			SetUIPos (toGoCoinImage.gameObject,new Vector2 (xJa,0));
			SetUIPos (toGoCoinText.gameObject,new Vector2 (208 , -11));
            SetUIPosWithUI(toGoLbImage, toGoCoinText.GetComponent<RectTransform>().anchoredPosition.x, toGoCoinText.preferredWidth, 34, 0);
		} else if (language == SystemLanguage.Korean) {
			SetUIPos (toGoLbImage.gameObject,new Vector2 (xKo,0));
			SetUIPos (toGoCoinText.gameObject,new Vector2 (-23,-11));
			SetUIPosWithUI(toGoCoinImage, toGoCoinText.GetComponent<RectTransform>().anchoredPosition.x, toGoCoinText.preferredWidth, 21, 0);
		} else if (language == SystemLanguage.Chinese) { 						
			// Only SystemLanguage.Chinese matches here; both images are placed left of the text,
			// with gaps of 10 and 200 units.
			SetUIPos (toGoCoinText.gameObject,new Vector2 (xZh, -11));
			SetUIPosWithUI(toGoLbImage, toGoCoinText.GetComponent<RectTransform>().anchoredPosition.x, toGoCoinText.preferredWidth,10 , 0);
			SetUIPosWithUI(toGoCoinImage, toGoCoinText.GetComponent<RectTransform>().anchoredPosition.x, toGoCoinText.preferredWidth, 200, 0);
		} else if (language == SystemLanguage.Portuguese) {  						
			SetUIPos (toGoLbImage.gameObject,new Vector2 (xPo,0));
			SetUIPos (toGoCoinText.gameObject,new Vector2 (-150,-11));
            SetUIPosWithUI(toGoCoinImage, toGoCoinText.GetComponent<RectTransform>().anchoredPosition.x, toGoCoinText.preferredWidth, 25, 0);
		} else {
			SetUIPos (toGoLbImage.gameObject,new Vector2 (xEn,0));
			SetUIPos (toGoCoinText.gameObject,new Vector2 (-39,-11));
            SetUIPosWithUI(toGoCoinImage, toGoCoinText.GetComponent<RectTransform>().anchoredPosition.x, toGoCoinText.preferredWidth, 25, 0);
		}
	}

	public void NormalGameOverUI(SystemLanguage language,string term,UnityEngine.Object obj)
	{
		float x = 0;
		if (language == SystemLanguage.French) {
			x = xFr;
		} else if (language == SystemLanguage.Japanese) { 						
			x = xJa;
		} else if (language == SystemLanguage.Korean) { 						
			x = xKo;
		} else if (language == SystemLanguage.Chinese) { 						
			x = xZh;
		} else if (language == SystemLanguage.Portuguese) {  						
			x = xPo;
		} else {
			x = xEn;
		}

		// obj must be an Image; a null or any other type throws here.
		SetUIPos (((Image)obj).gameObject,new Vector2 (x,0));
	}
}
