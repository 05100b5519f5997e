/*
 * Instantiates the logoSprite prefab under this object at unit scale and zero local position, then
 * sizes its Image natively and passes it to UtilsTool.checkGB. The object hides itself when no
 * prefab is set or the Image has no sprite.
 */
using ClientPlat;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class LogoSwitch : MonoBehaviour
{
    public GameObject logoSprite;
	
	void Start () 
    {
        if (logoSprite != null)
        {
            GameObject go = Instantiate(logoSprite);
            go.transform.SetParent(this.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            var image = go.GetComponent<Image>();
            if (image.sprite == null)
            {
                Debug.LogError("logo.sprite==null");
                // The copy is destroyed because it was instantiated before the sprite was checked.
                Destroy(go);
                gameObject.SetActive(false);
            }
            else
            {
                image.SetNativeSize();
                UtilsTool.checkGB(image.rectTransform);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
	}
}
