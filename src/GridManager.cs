/*
 * Builds the 83-square board once at startup and exposes it through a static instance. Awake
 * registers the singleton and then calls AddMap. AddMap instantiates one Grid copy per square
 * index, colors selected indices red, green or gray, and places each copy along a folded path. It
 * then appends each copy's world position and object to listPosition and listGrid in index order.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridManager : MonoBehaviour
{
    /// <summary>
    /// listPosition[i] and listGrid[i] both describe square i, because both are appended in the
    /// same loop iteration.
    /// </summary>
    public List<Vector3> listPosition = new List<Vector3>();
    public List<GameObject> listGrid = new List<GameObject>();
    public static GridManager instance;//单例模式
    public GameObject Grid;
    public Sprite gridRed;
    public Sprite gridGreen;
    public Sprite gridGray;

    private void Awake()
    {
        //单例模式
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        AddMap();
    }
    /// <summary>
    /// 添加地图
    /// </summary>
    void AddMap()
    {
        for (int i = 0; i < 83; i++)
        {
            GameObject temp = Instantiate(Grid, transform);
            // Indices not listed in any case keep the prefab's own sprite.
            switch (i)
            {
                //惩罚
                case 1:case 5:case 20:case 25:case 30: case 37: case 39: case 59: case 62: case 68: case 78: case 81:
                    temp.GetComponent<SpriteRenderer>().sprite = gridRed; break;
                //奖励
                case 8: case 9: case 11: case 12: case 16: case 19: case 24: case 41: case 49: case 51: case 74:
                    temp.GetComponent<SpriteRenderer>().sprite = gridGreen;
                    break;
                //其他
                case 18: case 46: case 75:
                    temp.GetComponent<SpriteRenderer>().sprite = gridGray;
                    break;
            }
            //摆放位置
            if (i < 7)
            {
                temp.transform.position = new Vector3(i, 0);
            }
            else if (i == 7)
            {
                temp.transform.position = new Vector3(6, 1);
            }
            else if (i > 7 && i < 17)
            {
                // Each branch is one straight run, and consecutive indices stay one unit apart
                // across branch boundaries: i = 16 lands at (14 - 16, 2) = (-2, 2), and i = 17
                // continues at (-2, 18 - 17) = (-2, 1).
                temp.transform.position = new Vector3((14 - i), 2);
            }
            else if (i >= 17 && i < 21)
            {
                temp.transform.position = new Vector3(-2, (18 - i));
            }
            else if (i >= 21 && i < 30)
            {
                temp.transform.position = new Vector3((i - 22), -2);
            }
            else if (i >= 30 && i < 35)
            {
                temp.transform.position = new Vector3(7, (i - 31));
            }
            else if (i >= 35 && i < 47)
            {
                temp.transform.position = new Vector3((42 - i), 4);
            }
            else if (i >= 47 && i < 53)
            {
                temp.transform.position = new Vector3(-4, (50 - i));
            }
            else if (i == 53)
            {
                temp.transform.position = new Vector3(-5, -2);
            }
            else if (i >= 54 && i < 61)
            {
                temp.transform.position = new Vector3(-6, (i - 56));
            }
            else if (i >= 61 && i < 69)
            {
                temp.transform.position = new Vector3(-7, (65 - i));
            }
            else if (i >= 69)
            {
                temp.transform.position = new Vector3((i - 75), -3);
            }
            // The position is read after placement, so the list holds the final world coordinates
            // rather than the prefab's spawn point.
            listPosition.Add(temp.transform.position);
            listGrid.Add(temp);
        }
    }
}
