/*
 * Declares a parameterless callback delegate and an enum naming four transition kinds.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;

public delegate void Callback();

public enum TRANSITION_TYPE { POSITION, ROTATION, COLOR, SCALE }
