/*
 * Writes and reads short and int values as big-endian bytes in a byte array, advancing the
 * caller's offset by the number of bytes handled.
 */
namespace ExitGames.Client.Photon {
    public class Protocol {
        public static void Serialize(short value, byte[] target, ref int targetOffset) {
            target[targetOffset++] = (byte)(value >> 8); target[targetOffset++] = (byte)value;
        }

        public static void Serialize(int value, byte[] target, ref int targetOffset) {
            // For example, 0x01020304 writes 01, 02, 03 and 04 in that order and advances the
            // offset by four.
            for (int s = 24; s >= 0; s -= 8) target[targetOffset++] = (byte)(value >> s);
        }

        public static void Deserialize(out short value, byte[] source, ref int offset) {
            value = (short)(source[offset++] << 8 | source[offset++]);
        }

        public static void Deserialize(out int value, byte[] source, ref int offset) {
            value = 0; for (int i = 0; i < 4; i++) value = value << 8 | source[offset++];
        }
    }
}
