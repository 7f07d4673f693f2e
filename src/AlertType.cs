/*
 * Alert progress states: none, in progress, or complete.
 */
using UnityEngine;

public enum AlertType
{
    NONE,
    PROGRESSING,
    COMPLETE    
}
