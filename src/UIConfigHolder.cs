/*
 * A panel's UI config asset (uiresources/config/<Panel>.asset): the list of its configured
 * elements.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIConfigHolder : ScriptableObject
{
    public List<UIConfigElement> content = new List<UIConfigElement>();
}
