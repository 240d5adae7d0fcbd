namespace ExitGames.Client.Photon {
    /// <summary>
    /// Serialize writes nothing and leaves the offset as it is; Deserialize always gives 0 and
    /// reads no bytes.
    /// </summary>
    public class Protocol {
        public static void Serialize(short value, byte[] target, ref int targetOffset) {
        }

        public static void Serialize(int value, byte[] target, ref int targetOffset) {
        }

        public static void Deserialize(out short value, byte[] source, ref int offset) {
            value = 0;
        }

        public static void Deserialize(out int value, byte[] source, ref int offset) {
            value = 0;
        }
    }
}
