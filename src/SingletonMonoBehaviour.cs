/*
 * Gives each subclass T a static Instance that searches the scene for an object of type T on first
 * use, then reuses it until it compares equal to null.
 */
using UnityEngine;

/// <summary>
/// シーンにひとつだけ置くスクリプトの基底。Instance はシーン上で生きているその型のオブジェクト
/// （一度探したら覚えておく）。後から来た複製は Instance ではないので、自分の Awake で消える。
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }
}
