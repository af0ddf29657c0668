/*
 * Integer helpers: Euclid's greatest common divisor, and rounding to the nearest multiple of a
 * power of ten.
 */
namespace UnityEngine
{
    public struct MathfExtension {

        public static int GCD(int a, int b)
        {
            return b == 0 ? a : GCD(b, a % b);
        }

        public static int Round1(int number, int place)
        {
            int factor = 1;
            if (place <= 0)
                return number;
            for (; place > 0; place--)
                factor *= 10;
            // For Round1(1285, 1) the factor is 10 and the remainder 5, which is not below 5, so
            // the result is 1290; 1284 gives 1280.
            int remainder = number % factor;
            if (remainder < factor / 2)
                return number - remainder;
            return number - remainder + factor;
        }
    }
}
