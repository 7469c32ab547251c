/*
 * Saves chosen field values of a component as name, type and string triples and writes them back
 * by reflection. A subclass's GetExData clears dataList and registers its values through
 * RegisterValue or RegisterListValue. SetExData later finds each public field by name and parses
 * its string according to the recorded type name. Lists travel as comma-joined text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
[Serializable]
public class EasyPrefabsStringData {
    public string Name;
    public string type;
    public string value;
    public override string ToString() {
       return "("+Name+","+type+", "+value+")";
    }
}
public class EasyPrefabExData : MonoBehaviour {
    [HideInInspector]
    public List<EasyPrefabsStringData> dataList = new List<EasyPrefabsStringData>();
    /// <summary>
    /// Returns default(EnumType) and logs an error when the string names no member of the enum.
    /// </summary>
    public static EnumType GetEnumValue<EnumType>(string enumTypeValueString) {
       EnumType enumValue =default(EnumType);
        try {
            enumValue = (EnumType)Enum.Parse(typeof(EnumType), enumTypeValueString);
        }
        catch(Exception ex) {
            Debug.LogError("Parse Error:"+ex.Message);
        }
        return enumValue;
    }
    public delegate T ParseMethod<T>(string str);

    /// <summary>
    /// The type is the runtime FullName, so an int gives "System.Int32", which is the string that
    /// SetExData matches.
    /// </summary>
    public void RegisterValue<T>(T addValue, string variable) {
        EasyPrefabsStringData easyData = new EasyPrefabsStringData();
        easyData.Name = variable;
        easyData.type = addValue.GetType().FullName;
        easyData.value = addValue.ToString();
        dataList.Add(easyData);
    }
    /// <summary>
    /// The type is "List." plus the element type, so List&lt;int&gt; gives "List.System.Int32", and
    /// the values join as "1,2,3".
    /// </summary>
    public void RegisterListValue<T>(List<T> addValue, string variable) {
        EasyPrefabsStringData easyData = new EasyPrefabsStringData();
        easyData.Name = variable;
        easyData.type = ("List." + typeof(T).FullName).ToString();
        easyData.value = ListToString<T>(addValue);
        dataList.Add(easyData);
    }

    public static string ListToString<T>(List<T> list) {
        string data = string.Empty;
       
        for(int i=0;i<list.Count;i++) {
            data += list[i].ToString();
            if (i != list.Count - 1) {
                data += ",";
            }
        }
        return data;
    }
    /// <summary>
    /// Each part is trimmed before parsing, and a null or empty string yields an empty list.
    /// </summary>
    public static List<T> StringToList<T>(string value,ParseMethod<T> typeParse) {
        List<T> list = new List<T>();
        if (!string.IsNullOrEmpty(value)) {
            string[] values = value.Split(new char[] { ','});
            for (int i = 0; i < values.Length; i++) {
                list.Add(typeParse(values[i].Trim()));
            }
        }

        return list;
    }

    public virtual void GetExData() {
        dataList.Clear();
    }

    /// <summary>
    /// Only bool, float, int, string and their list forms are parsed; any other type string, such
    /// as an enum's, leaves the field as it was. Each entry has its own try, so a bad value or a
    /// type mismatch is logged and the remaining entries still apply.
    /// </summary>
    public virtual void SetExData(List<EasyPrefabsStringData> list) {
        for (int i = 0; i < list.Count; i++) {
            try {
                // GetField finds only public fields, so a private field is reported as missing.
                FieldInfo info = this.GetType().GetField(list[i].Name);
                if (info != null) {

                    if (list[i].type == "System.Boolean") {
                        info.SetValue(this, bool.Parse(list[i].value.ToString()));
                    }
                    else if (list[i].type == "System.Single") {
                        info.SetValue(this, float.Parse(list[i].value.ToString()));
                    }
                    else if (list[i].type == "System.Int32") {
                        info.SetValue(this, int.Parse(list[i].value.ToString()));
                    }
                    else if (list[i].type == "System.String") {
                        info.SetValue(this, list[i].value);
                    }
                    else if (list[i].type == "List.System.Boolean") {
                        info.SetValue(this, StringToList<bool>(list[i].value, bool.Parse));
                    }
                    else if (list[i].type == "List.System.Single") {
                        info.SetValue(this, StringToList<float>(list[i].value, float.Parse));
                    }
                    else if (list[i].type == "List.System.Int32") {
                        info.SetValue(this, StringToList<int>(list[i].value, int.Parse));
                    }
                }
                else {
                    Debug.Log(this.gameObject.name + " didn't have a field :("+ list[i].Name +")",this.gameObject);
                }
            }
            catch (Exception) {
                Debug.LogError(this.gameObject.name+ " -> Field Name "+ list[i].Name+ " Set Value Error  -> type "+ list[i].type+ " ->value  "+ list[i].value+"",this.gameObject);
            }
        }
    }

}
