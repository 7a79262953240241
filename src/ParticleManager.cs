/*
 * Moves a single particle system to a chosen spot and plays it there, and doubles as a tool for
 * recording those spots. In normal use SpawnParticles finds a position and scale by index, first
 * in AdditionalPositions, where each entry holds one spot per secondary button, then in the
 * parallel SpawnPositions and SpawnSizes lists. With LoadPositions on, Awake starts an empty
 * AdditionalPositions and Update fills it from keyboard input while the object is moved by hand.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ParticleManager : MonoBehaviour
{
    public static ParticleManager instance;
    public List<Vector2> SpawnPositions;
    public List<float> SpawnSizes;
    
    [NonSerialized]
    public ParticleSystem currentParticleSystem;

    public ParticleSystem currentSecondaryParticleSystem;
    [NonSerialized]
    public Transform ParticleSystemPosition;

    [Header("The z value is the scale")]
    public List<SpecificPosition> AdditionalPositions;
    public bool LoadPositions;


    public Vector2 Offset;

    private void Awake()
    {
        if (LoadPositions)
        {
            AdditionalPositions = new List<SpecificPosition>();
        }

       
        // Unlike the other singletons, each Awake overwrites instance, so the most recently loaded
        // manager is the one used.
        instance = this;
        currentParticleSystem = GetComponent<ParticleSystem>();
        ParticleSystemPosition = transform;
    }

    public static void SpawnAtPosition(Vector3 pos,float scale)
    {
        // Keeps the system's current z and applies a uniform scale.
        instance.ParticleSystemPosition.position = new Vector3(pos.x, pos.y, instance.ParticleSystemPosition.position.z);
        instance.transform.localScale = new Vector3(scale,scale,scale);
        instance.currentParticleSystem.Play();
    }

    public static void SpawnParticles(int index)
    {
        // -1 replays at the current position and scale.
        if(index==-1)
        {
            instance.currentParticleSystem.Play();
            return;
        }
        Debug.Log(index);
        // Recorded entries are skipped while recording. Entries are keyed from 1: index 2 matches
        // the entry whose MainIndex is 3, and with CurrentSecondaryIndex 1 that entry's
        // PositionScale[1] supplies x and y, its z becomes the scale, and the depth is fixed at
        // -2.8.
        if (!instance.LoadPositions)
        {
            for (int i = 0; i < instance.AdditionalPositions.Count; i++)
            {
                if ((index + 1) == instance.AdditionalPositions[i].MainIndex)
                {

                    Vector3 pos = new Vector3(instance.AdditionalPositions[i].PositionScale[SecondaryButtonsControllerDressup.instance.CurrentSecondaryIndex].x, instance.AdditionalPositions[i].PositionScale[SecondaryButtonsControllerDressup.instance.CurrentSecondaryIndex].y, -2.8f);
                    float scale = instance.AdditionalPositions[i].PositionScale[SecondaryButtonsControllerDressup.instance.CurrentSecondaryIndex].z;

                    instance.ParticleSystemPosition.position = pos;
                    instance.transform.localScale = new Vector3(scale,scale,scale);
                    instance.currentParticleSystem.Play();
                    return;
                }
            }
        }


        // Falls back to the parallel lists, so SpawnSizes must be at least as long as
        // SpawnPositions; SpawnPositions and Offset are 2D, so the assigned position gets z 0.
        for (int i = 0; i < instance.SpawnPositions.Count; i++)
        {
            if (i == index)
            {
                instance.ParticleSystemPosition.position = instance.SpawnPositions[i]+instance.Offset;
                instance.transform.localScale = new Vector3(instance.SpawnSizes[i],instance.SpawnSizes[i],instance.SpawnSizes[i]);
                instance.currentParticleSystem.Play();
                return;
            }
        }

        // Reached when index is outside SpawnPositions and no additional entry matched.
        Debug.LogError("Wrong Name in Particle System");
    }

    void Update()
    {
        
        if(!LoadPositions)
        {
            return;
        }

        // Keypad Enter starts a new entry with an empty list; its MainIndex stays 0 until it is
        // set in the inspector.
        if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            SpecificPosition spec = new SpecificPosition();
            spec.PositionScale = new List<Vector3>();
            AdditionalPositions.Add(spec);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            if(AdditionalPositions.Count==0)
            {
                return;
            }

            // Space records the current local x and y, with localScale.x stored as z for the
            // scale.
            AdditionalPositions[AdditionalPositions.Count-1].PositionScale.Add(new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localScale.x));
        }

        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            if (AdditionalPositions.Count == 0)
            {
                return;
            }

            if (AdditionalPositions[AdditionalPositions.Count - 1].PositionScale.Count == 0)
            {
                return;
            }

            // Backspace drops the last recorded spot of the newest entry.
            AdditionalPositions[AdditionalPositions.Count - 1].PositionScale.RemoveAt(AdditionalPositions[AdditionalPositions.Count-1].PositionScale.Count-1);

        }
    }

    [Serializable]
    public class SpecificPosition
    {
        /// <summary>
        /// Matched against SpawnParticles' index plus one.
        /// </summary>
        public float MainIndex;
        public List<Vector3> PositionScale;
    }
}
