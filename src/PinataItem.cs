/*
 * Marks a piñata pickup as feather, egg or soul with its value; the static items list is where
 * Pinata registers spawned pickups.
 */
using UnityEngine;
using System.Collections.Generic;

public class PinataItem : MonoBehaviour {

    public bool feather;

    public bool egg;

    public static List<PinataItem> items;

    public int value = 1;

    private float time = 1.0f;

    private void OnEnable()
    {
    }

    void Update()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
        }
    }
}
