/*
 * Turns its own game object on when the initializable base calls Init.
 */
using UnityEngine;
using Zalvevex.Common;

public class SetActiveOnStart : BaseInitializable
{
    public override void Init()
    {
        this.gameObject.SetActive(true);
    }
}
