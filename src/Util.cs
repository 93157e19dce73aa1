/*
 * Static helpers shared across the game: compact number and clock formatting, Unix timestamps,
 * cubic curve evaluation, a date-as-integer key and placeholder substitution. The file also holds
 * caches that load meshes, prefabs, sprites and textures from Resources once per name. The caches
 * are static dictionaries created on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Util : MonoBehaviour {

    public static string[] ChineseNum = { "0","1","2","3","4","5","6","7","8","9"};

    /// <summary>
    /// Values below 1000 come back as plain digits. Otherwise the digits before the last three, six
    /// or nine become K, M or G, plus one truncated decimal digit unless that digit is 0. So 1234
    /// gives "1.2K", 15000 gives "15K" and 1560000 gives "1.5M".
    /// </summary>
    public static string NumToString(int num)
    {
        char[] chars = num.ToString().ToCharArray();
        string tempStrs = "";
        if (chars.Length < 4)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                tempStrs += chars[i].ToString();
            }
        }
        else if (chars.Length >= 4 && chars.Length < 7)
        {

            for (int i = 0; i < chars.Length - 3; i++)
            {
                tempStrs += chars[i].ToString();
                if (i == chars.Length - 4)
                {
                    if (chars[i + 1].ToString() != "0")
                    {
                        tempStrs = tempStrs + "." + chars[i + 1].ToString();
                    }

                }
            }
            tempStrs += "K";
        }
        else if (chars.Length >= 7 && chars.Length < 10)
        {
            
            for (int i = 0; i < chars.Length - 6; i++)
            {
                tempStrs += chars[i].ToString();
                if (i == chars.Length - 7)
                {
                    if (chars[i + 1].ToString() != "0")
                    {
                        tempStrs = tempStrs + "." + chars[i + 1].ToString();
                    }

                }
            }

            tempStrs += "M";
        }
        else if (chars.Length >= 10 && chars.Length < 13)
        {

            for (int i = 0; i < chars.Length - 9; i++)
            {
                tempStrs += chars[i].ToString();
                if (i == chars.Length - 10)
                {
                    if (chars[i + 1].ToString() != "0")
                    {
                        tempStrs = tempStrs + "." + chars[i + 1].ToString();
                    }

                }
            }

            tempStrs += "G";
        }
        return tempStrs;
    }

    public static double  GetTimeStamp(){
        // Milliseconds since the Unix epoch in UTC are rounded to a whole number and then
        // integer-divided by 1000. The result is therefore whole seconds, even though the type is
        // double.
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970,1,1,0,0,0,0)).TotalMilliseconds)/1000; 
    }

    public static double  GetTimeStampMills(){
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970,1,1,0,0,0,0)).TotalMilliseconds); 
    }

    /// <summary>
    /// Evaluates a cubic Bézier curve by repeated linear interpolation and returns the point: p0 at
    /// t = 0 and p3 at t = 1. For (0,0,0), (0,1,0), (1,1,0), (1,0,0) at t = 0.5, D and E are
    /// (0.25,0.75) and (0.75,0.75), and the result is (0.5,0.75).
    /// </summary>
    public static Vector3 GetCurveCoefficient(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        Vector3 A = (1 - t) * p0 + t * p1;

        Vector3 B = (1 - t) * p1 + t * p2;

        Vector3 C = (1 - t) * p2 + t * p3;

        Vector3 D = (1 - t) * A + t * B;
        Vector3 E = (1 - t) * B + t * C;

        return (1 - t) * D + t * E;
    }

    public static string GetTimeFormat(int seconds){
        int tempSec = 0;
        string secondStr = "";
        int tempMin = 0;
        string minuteStr = "";
        int tempHous = 0;
        string hoursStr = "";

        // Gives zero-padded hh:mm:ss, so 3725 gives "01:02:05". Hours do not wrap at 24, so 90000
        // gives "25:00:00".
        tempHous = seconds / 3600;
        tempMin = (seconds - tempHous * 3600) / 60;
        tempSec = seconds - tempHous * 3600 - tempMin * 60;

        if (tempHous < 10)
        {
            hoursStr = "0" + tempHous.ToString();
        }
        else
        {
            hoursStr = tempHous.ToString();
        }

        if (tempMin < 10)
        {
            minuteStr = "0" + tempMin.ToString();
        }
        else
        {
            minuteStr = tempMin.ToString();
        }

        if (tempSec < 10)
        {
            secondStr =  "0" + tempSec.ToString();
        }
        else
        {
            secondStr = tempSec.ToString();
        }

        return hoursStr + ":" + minuteStr + ":" + secondStr;

    }


    public static string NumToChinese(int num)
    {
        // A num outside 0 to 9 throws IndexOutOfRangeException.
        return ChineseNum[num];
    }


    public static int SpecificDateNum()
    {
        DateTime date = DateTime.Now;
        // Local date as year * 10000 + month * 100 + day, so later days compare as larger numbers.
        return date.Year * 10000 + date.Month * 100 + date.Day;

    }



    public static string substitute(string str,string rest){
        // Null or empty input returns an empty string; otherwise every "{0}" is replaced.
        if (str == null || str == "") {
			return "";
		}	
		str = str.Replace ("{0}", rest);
  
		return str;

	}


    public static Dictionary<string, Mesh> skinMeshDic;
    /// <summary>
    /// The name is the cache key and the path is used only on a miss, so the first path loaded
    /// under a name wins. A missing asset is cached as null and looked up again on the next call,
    /// because null counts as a miss.
    /// </summary>
    public static Mesh GetGameBallMesh(string meshName, string path)
	{
        if(skinMeshDic == null)
        {
            skinMeshDic = new Dictionary<string, Mesh>();
        }

        Mesh mesh;

        skinMeshDic.TryGetValue(meshName, out mesh);
		if (mesh == null) { 
			mesh = Resources.Load<Mesh>(path);
            skinMeshDic[meshName] = mesh;
		}

		return mesh;
	}

    public static Dictionary<string, GameObject> objPrefabsDic;
    /// <summary>
    /// Same name-keyed caching as GetGameBallMesh, for prefabs.
    /// </summary>
    public static GameObject GetObjPrefabs(string objnName, string path)
    {
        if (objPrefabsDic == null)
        {
            objPrefabsDic = new Dictionary<string, GameObject>();
        }

        GameObject obj;
        objPrefabsDic.TryGetValue(objnName, out obj);
        if (obj == null)
        {
            obj = Resources.Load<GameObject>(path);
            objPrefabsDic[objnName] = obj;
        }

        return obj;
    }

    public static Dictionary<string, Sprite> spritePrefabsDic;
    /// <summary>
    /// Same name-keyed caching, for sprites.
    /// </summary>
    public static Sprite GetSpritePrefabs(string objnName, string path)
    {
        if (spritePrefabsDic == null)
        {
            spritePrefabsDic = new Dictionary<string, Sprite>();
        }

        Sprite obj;
        spritePrefabsDic.TryGetValue(objnName, out obj);
        if (obj == null)
        {
            obj = Resources.Load<Sprite>(path);
            spritePrefabsDic[objnName] = obj;
        }

        return obj;
    }

    public static Dictionary<string, Texture2D> texture2DPrefabsDic;
    /// <summary>
    /// Same name-keyed caching, for textures.
    /// </summary>
    public static Texture2D GetTexture2DPrefabs(string objnName, string path)
    {
        if (texture2DPrefabsDic == null)
        {
            texture2DPrefabsDic = new Dictionary<string, Texture2D>();
        }

        Texture2D obj;
        texture2DPrefabsDic.TryGetValue(objnName, out obj);
        if (obj == null)
        {
            obj = Resources.Load<Texture2D>(path);
            texture2DPrefabsDic[objnName] = obj;
        }

        return obj;
    }





}
