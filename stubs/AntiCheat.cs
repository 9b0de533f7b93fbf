// Stand-in for the Anti-Cheat toolkit's obscured value types. Not the toolkit's code.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    // Each value is kept XOR-ed with a per-value random key.
    internal static class ObscuredKey
    {
        private static readonly System.Random rng = new System.Random();
        public static int Next() { lock (rng) return rng.Next(1, int.MaxValue); }
    }

    /// <summary>
    /// Unlike the toolkit's types, these stubs keep no decoy value and never report tampering to
    /// its cheating detector; they only XOR-hide the value.
    /// </summary>
    public struct ObscuredInt
    {
        private int key, hidden;
        public ObscuredInt(int value) { key = ObscuredKey.Next(); hidden = value ^ key; }
        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt o) { return o.hidden ^ o.key; }
        public override string ToString() { return ((int)this).ToString(); }
    }

    public struct ObscuredFloat
    {
        private int key, hidden;
        public ObscuredFloat(float value) { key = ObscuredKey.Next(); hidden = System.BitConverter.SingleToInt32Bits(value) ^ key; }
        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat o) { return System.BitConverter.Int32BitsToSingle(o.hidden ^ o.key); }
        public override string ToString() { return ((float)this).ToString(); }
    }

    public struct ObscuredBool
    {
        private int key, hidden;
        public ObscuredBool(bool value) { key = ObscuredKey.Next(); hidden = (value ? 1 : 0) ^ key; }
        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool o) { return (o.hidden ^ o.key) == 1; }
        public override string ToString() { return ((bool)this).ToString(); }
    }

    public sealed class ObscuredString
    {
        private readonly char key;
        private readonly char[] hidden;
        public ObscuredString(string value)
        {
            key = (char)ObscuredKey.Next();
            hidden = value.ToCharArray();
            for (int i = 0; i < hidden.Length; i++) hidden[i] ^= key;
        }
        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString o)
        {
            if (o == null) return null;
            char[] c = (char[])o.hidden.Clone();
            for (int i = 0; i < c.Length; i++) c[i] ^= o.key;
            return new string(c);
        }
        public override string ToString() { return this; }
    }
}
