/*
 * Base for menus: holds the menu UI object and an Active flag that only subclasses can set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuBase : MonoBehaviour
{
    public GameObject MenuUI;
    
    public bool Active { get; protected set; }
}
