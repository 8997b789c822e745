/*
 * Serializable record pairing a main objective string with a list of hint strings.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class ObjectiveData
{
    public string mainObjective;
    public List<string> hints;
}
