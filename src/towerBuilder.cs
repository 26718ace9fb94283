/*
 * Empty component with no behaviour in Start or Update.
 */
using UnityEngine;

public class towerBuilder : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
