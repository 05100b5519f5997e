/*
 * Shows a child Canvas for one card object at a time; clicking the button hides it and calls
 * back_game on that object.
 */
using UnityEngine;

//放大图片
public class camera_pai : MonoBehaviour
{
    private GameObject _canvas;
    private GameObject _pai;
    private bool is_Look = true;
	void Start()
    {
        if (_canvas == null)
        {
            _canvas = transform.FindChild("Canvas").gameObject;
        }
	}
	void Update ()
    {
	    
	}
    public bool  get_is_look()
    {
        return is_Look;
    }

    public void set_is_look(bool b){
        is_Look = b;
    }

    public void set_obj_null(){
        _pai = null;
    }

    public void OnClickButton()
    {
        _canvas.GetComponent<Canvas>().enabled = false;
        if (_pai != null)
        {
            _pai.GetComponent<pai2_0_3D>().back_game();
            _pai = null;
        }
        is_Look = true;
        Debug.Log("click");
    }
    
    /// <summary>
    /// The first object passed claims the canvas. Calls for any other object are ignored until
    /// OnClickButton or set_obj_null clears _pai.
    /// </summary>
    public void show_UI(GameObject g,bool b)
    {
        if (_pai == null)
        {
            _pai = g;
        }
        if (_pai == g)
        {
            _canvas.GetComponent<Canvas>().enabled = b;
        }
    }
}
