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
        [SerializeField] private int _key;
        [SerializeField] private int _hidden;

        private ObscuredFloat(float value)
        {
            _key = ObscuredKeys.Next();
            _hidden = ObscuredKeys.Hide(value, _key);
        }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return ObscuredKeys.Show(value._hidden, value._key); }
    }

    /// <summary>A Vector2 whose components are kept xor-ed with a key in memory.</summary>
    [Serializable]
    public struct ObscuredVector2
    {
        [SerializeField] private int _key;
        [SerializeField] private int hiddenX;
        [SerializeField] private int hiddenY;

        private ObscuredVector2(Vector2 value)
        {
            _key = ObscuredKeys.Next();
            hiddenX = ObscuredKeys.Hide(value.x, _key);
            hiddenY = ObscuredKeys.Hide(value.y, _key);
        }

        public float x { get { return ObscuredKeys.Show(hiddenX, _key); } }
        public float y { get { return ObscuredKeys.Show(hiddenY, _key); } }

        public static implicit operator ObscuredVector2(Vector2 value) { return new ObscuredVector2(value); }
    }
}
