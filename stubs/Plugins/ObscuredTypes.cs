// Replacement for Anti-Cheat Toolkit's ObscuredTypes (not its code): only what the project calls.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>Per-instance keys for the obscured values (never 0, so the default value reads as 0).</summary>
    internal static class ObscuredKeys
    {
        static uint _seed = 0x5A17C3u;
        internal static int Next() { _seed = _seed * 1664525u + 1013904223u; return (int)(_seed | 1u); }
        internal static int Hide(float value, int key) { return BitConverter.SingleToInt32Bits(value) ^ key; }
        internal static float Show(int hidden, int key) { return BitConverter.Int32BitsToSingle(hidden ^ key); }
    }

    /// <summary>A float kept xor-ed with a key in memory; reads back as the plain float.</summary>
    [Serializable]
    public struct ObscuredFloat
    {
        [SerializeField] private int currentCryptoKey;
        [SerializeField] private int hiddenValue;

        private ObscuredFloat(float value)
        {
            currentCryptoKey = ObscuredKeys.Next();
            hiddenValue = ObscuredKeys.Hide(value, currentCryptoKey);
        }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return ObscuredKeys.Show(value.hiddenValue, value.currentCryptoKey); }
    }

    /// <summary>A Vector2 whose components are kept xor-ed with a key in memory.</summary>
    [Serializable]
    public struct ObscuredVector2
    {
        [SerializeField] private int currentCryptoKey;
        [SerializeField] private int hiddenX;
        [SerializeField] private int hiddenY;

        private ObscuredVector2(Vector2 value)
        {
            currentCryptoKey = ObscuredKeys.Next();
            hiddenX = ObscuredKeys.Hide(value.x, currentCryptoKey);
            hiddenY = ObscuredKeys.Hide(value.y, currentCryptoKey);
        }

        public float x { get { return ObscuredKeys.Show(hiddenX, currentCryptoKey); } }
        public float y { get { return ObscuredKeys.Show(hiddenY, currentCryptoKey); } }

        public static implicit operator ObscuredVector2(Vector2 value) { return new ObscuredVector2(value); }
    }
}
