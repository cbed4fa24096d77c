/*
 * Holds inspector references for a native ad's unit id, text fields and image renderers, and has
 * no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class AbstractNativeAd : MonoBehaviour {

	public string AdUnitId;

	public Text Title;

	public Text Text;

	public Text CallToAction;

	public Renderer MainImage;

	public Renderer IconImage;

	public Renderer PrivacyInformationIconImage;
}
