/*
 * Reads scene settings from an XML text resource that is parsed once and cached in a static field.
 * getSceneValueForKey looks up a child of the element named "scene" followed by the current scene
 * type, as given by UISwitchManager.
 */
using System.Xml;
using System.Xml.Linq;
using System.IO;

public class SlotSceneInfo
{
    private static XElement re = null;
    private static XElement rootElement
    {
        get
        {
            if(re == null)
            {
                UnityEngine.TextAsset ta = ResourcesEx.Load<UnityEngine.TextAsset>(string.Format("json/sceneInfo"));
                XmlReader xmlReader = XmlReader.Create(new StringReader(ta.text));
                re = XElement.Load(xmlReader);
            }
            return re;
        }
    }

    public static string getSceneName()
    {
        return getSceneValueForKey("sceneName");
    }

    public static string getSceneValueForKey(string key)
    {
        //根据当前values/UISwitchScene.currentScene(获取当前场景type)确定读取那个scene的info
        XElement xscene = rootElement.Element("scene"+UISwitchManager.Instance.sceneType.ToString());
        // If the scene element or the key is missing, Element returns null and reading Value
        // throws.
        return xscene.Element(key).Value;
    }
}
