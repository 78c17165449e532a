/*
 * Adds each value passed to setReset to the list and counts the calls; nothing here lowers either
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class broadcastReset : MonoBehaviour
{
    public int count;

    public List<bool> resetList;

    public void setReset(bool x)
    {

        resetList.Add(x);

        count = count + 1;

    }

    public int getResetCount()
    {
        return count;
    }
}
