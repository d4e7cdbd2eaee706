/*
 * Base class for NGUI screens and popups. InitUI walks the given root's hierarchy once and caches
 * each object by name, so FindObject and the Set helpers resolve controls with a dictionary
 * lookup. UIBackground and UIFreeCoin override InitUI to call the base first and then
 * RegisterControl. Destroy and ClosePopup tell UIManager to drop the root by name as a screen or a
 * popup, destroy the root and clear the reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBase : MonoBehaviour
{
    // 메인 오브젝트
    private GameObject m_xMainObject = null;

    // Pool
    private Dictionary<string, GameObject> m_dicObjectPool = new Dictionary<string, GameObject>();

    public GameObject GetTargetObject()
    {
        return m_xMainObject;
    }

	/// <summary>
	/// Empty default: the back key does nothing unless a subclass overrides this.
	/// </summary>
	public virtual void InputBackButtonClicked()
	{
	}

    /// <summary>
    /// Needs an NGUI UIPanel on the root; a higher depth draws over panels with lower depth.
    /// </summary>
    public int GetUIDepth()
    {
        return m_xMainObject.GetComponent<UIPanel>().depth;
    }

    public void SetUIDepth(int nDepth)
    {
        m_xMainObject.GetComponent<UIPanel>().depth = nDepth;
    }

    public void SetObjectActive(bool bActive)
    {
        m_xMainObject.SetActive(bActive);
    }

    /// <summary>
    /// Empty by default; UIFreeCoin overrides it to refresh its countdowns.
    /// </summary>
    public virtual void OnUpdate()
    {

    }

    public virtual void InitUI(GameObject xObject)
    {
        // Clearing first means a repeated InitUI indexes only the new root's hierarchy.
        m_dicObjectPool.Clear();

        Stack<GameObject> stackTravel = new Stack<GameObject>();
        stackTravel.Clear();
        stackTravel.Push(xObject);

        // With a null root nothing is indexed and the previous m_xMainObject stays in place.
        if (xObject != null)
        {
            m_xMainObject = xObject;

            // Depth-first walk with an explicit stack: children that have children are pushed and
            // added when popped, while leaf children are added right away, so each object under
            // the root, and the root itself, is added exactly once.
            while (0 < stackTravel.Count)
            {
                GameObject xChild = stackTravel.Pop();

                // Do Dictionary add
                if (!m_dicObjectPool.ContainsKey(xChild.name))
                {
                    m_dicObjectPool.Add(xChild.name, xChild);
                }
                else
                {
                    Debug.LogError("InitUI " + xChild.name + " is already exists");
                }

                if (xChild.transform.childCount.Equals(0))
                    continue;

                for (int i = 0; i < xChild.transform.childCount; ++i)
                {
                    GameObject xTarget = xChild.transform.GetChild(i).gameObject;

                    if (0 < xTarget.transform.childCount)
                    {
                        stackTravel.Push(xTarget);
                    }
                    else
                    {
                        // Do Dictionary add
                        if (!m_dicObjectPool.ContainsKey(xTarget.name))
                        {
                            m_dicObjectPool.Add(xTarget.name, xTarget);
                        }
                        else
                        {
                            Debug.LogError("InitUI " + xTarget.name + " is already exists");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// On an unknown name this logs and returns null; SetLabelText, SetObjectPosition and the other
    /// direct helpers use the result with no null check.
    /// </summary>
    public virtual GameObject FindObject(string strName)
    {
        if (!m_dicObjectPool.ContainsKey(strName))
        {
            Debug.LogError("FindObject Name : " + strName + " Not Found.");
            return null;
        }

        return m_dicObjectPool[strName];
    }

    /// <summary>
    /// Two-step lookup, object by name and then its UILabel; either failure logs which step failed
    /// and returns null, so callers need to test only one result.
    /// </summary>
    protected UILabel FindLabelObject(string strName)
    {
        UILabel uiComponent = null;
        GameObject obj = null;

        // object 찾기
        obj = FindObject(strName);

        if (obj == null)
        {
            Debug.LogError(string.Format("{0} OBJ is null", strName));
            return null;
        }

        // 컴포넌트 찾기
        uiComponent = obj.GetComponent<UILabel>();

        if (uiComponent == null)
        {
            Debug.LogError(string.Format("{0} OBJ do not have Component 'UILabel'", strName));
            return null;
        }

        return uiComponent;
    }

    public void SetObjectPosition(string objName, float fX, float fY)
    {
        // Replaces x and y in parent-local space and keeps the current local z.
        FindObject(objName).transform.localPosition = new Vector3(fX, fY, FindObject(objName).transform.localPosition.z);
    }

    public void SetObjectMove(string objName, float fX, float fY)
    {
        // Translate moves in world space by default; only x and y move, so the depth stays.
        FindObject(objName).transform.Translate(new Vector3(fX, fY, 0f));
    }

    public void SetLabelText(string strObjName, string strLabel)
    {
        FindObject(strObjName).GetComponent<UILabel>().text = strLabel;
    }

    public void SetLabelColor(string strObjName, Color color)
    {
        FindObject(strObjName).GetComponent<UILabel>().color = color;
    }

    /// <summary>
    /// Same two-step lookup as FindLabelObject, for a UISprite.
    /// </summary>
    protected UISprite FindSpriteObject(string strName)
    {
        UISprite uiComponent = null;
        GameObject obj = null;

        // object 찾기
        obj = FindObject(strName);

        if (obj == null)
        {
            Debug.LogError(string.Format("{0} OBJ is null", strName));
            return null;
        }

        // 컴포넌트 찾기
        uiComponent = obj.GetComponent<UISprite>();

        if (uiComponent == null)
        {
            Debug.LogError(string.Format("{0} OBJ do not have Component 'UISprite'", strName));
            return null;
        }

        return uiComponent;
    }

    /// <summary>
    /// Same two-step lookup as FindLabelObject, for a UIButton.
    /// </summary>
    protected UIButton FindButtonObject(string controlName)
    {
        UIButton uiComponent = null;
        GameObject obj = null;

        // object 찾기
        obj = FindObject(controlName);

        if (obj == null)
        {
            Debug.LogError(string.Format("{0} OBJ is null", controlName));
            return null;
        }

        // 컴포넌트 찾기
        uiComponent = obj.GetComponent<UIButton>();

        if (uiComponent == null)
        {
            Debug.LogError(string.Format("{0} OBJ do not have Component 'UIButton'", controlName));
            return null;
        }

        return uiComponent;
    }

    /// <summary>
    /// An NGUI slider value runs from 0 for empty to 1 for full.
    /// </summary>
    public void SetProgressBar(string strObjName, float value)
    {
        FindObject(strObjName).GetComponent<UISlider>().value = value;
    }

    public void SetSpriteScale(string strObjName, float fScaleX, float fScaleY)
    {
        // z is fixed at 1 and x and y are absolute factors, not multipliers of the current scale.
        FindObject(strObjName).GetComponent<UISprite>().transform.localScale = new Vector3(fScaleX, fScaleY, 1.0f);
    }

    /// <summary>
    /// Changes only the sprite name and keeps whichever atlas the sprite already uses.
    /// </summary>
    public void SetSpriteName(string strObjName, string strSpriteName)
    {
        var xUISprite = FindSpriteObject(strObjName);

        if (xUISprite != null)
        {
            xUISprite.spriteName = strSpriteName;
        }
    }

    /// <summary>
    /// Resolves the atlas prefab by name through ResourceManager first; if the prefab or its
    /// UIAtlas is missing, the sprite is left unchanged.
    /// </summary>
    public void SetSpriteName(string strObjName, string strAtlasName, string strSpriteName)
    {
        GameObject xSpriteAtlas = SCSingleton<ResourceManager>.instance.GetAssetLoaderAtlasPrefabObject(strAtlasName);
        if (xSpriteAtlas == null)
        {
            Debug.Log("ERROR SetSpriteName Not Found Atlas");
            return;
        }

        UIAtlas xAtlas = xSpriteAtlas.GetComponent<UIAtlas>();
        if (xAtlas == null)
        {
            return;
        }

        UISprite xUISprite = FindSpriteObject(strObjName);

        if (xUISprite != null)
        {
            xUISprite.spriteName = strSpriteName;
            xUISprite.atlas = xAtlas;
        }
    }

    /// <summary>
    /// A null object or one without a UIButton only logs, so a missing button does not stop
    /// registration of the others.
    /// </summary>
    public void SetButtonEvent(GameObject xObject, EventDelegate.Callback xCallBackFunction)
    {
        if (null != xObject)
        {
            if (null != xObject.GetComponent<UIButton>())
            {
                EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, xCallBackFunction);
            }
            else
            {
                Debug.Log("EventManager SetButtonEvent Target Object GetComponent UIButton Fail Object Name is " + xObject.name);
            }
        }
        else
        {
            Debug.Log("EventManager SetButtonEvent Target Button Object Is Null");
        }
    }

    public void SetChildActive(string strChildName, bool bActive)
    {
        FindObject(strChildName).SetActive(bActive);
    }

    public virtual void RegisterControl()
    {}

    public virtual void RefreshUI()
    {}

    /// <summary>
    /// Removes the root from UIManager by its name, then destroys the root GameObject; Unity
    /// carries out the destruction at the end of the frame, and the reference is cleared at once.
    /// </summary>
    public virtual void Destroy()
    {
        SCSingleton<UIManager>.instance.DeleteUI(m_xMainObject.name);
        Destroy(m_xMainObject);
        m_xMainObject = null;
    }

    /// <summary>
    /// Same teardown as Destroy, but the root is removed through DeletePopup instead of DeleteUI.
    /// </summary>
    public virtual void ClosePopup()
    {       
        SCSingleton<UIManager>.instance.DeletePopup(m_xMainObject.name);
        Destroy(m_xMainObject);
        m_xMainObject = null;
    }
}
