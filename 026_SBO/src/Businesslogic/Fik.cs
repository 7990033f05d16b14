using System;

namespace SBO.Businesslogic
{
    public class Fik
    {
        /// <summary>
        /// Udregner kontrolcifferet (modulus 10) for et 15-cifret PaymentRef.
        /// Cifrene gennemløbes fra højre, skiftevis ganget med 2 og 1; tværsummen af
        /// hvert produkt lægges sammen, og kontrolcifferet er 10 minus summen modulo 10
        /// (0 hvis summen går op i 10).
        /// </summary>
        /// <param name="paymentRef">15-cifret PaymentRef</param>
        /// <returns>Kontrolcifferet (0-9)</returns>
        public static int GetFik75KontrolCifre(string paymentRef)
        {
            int multi;
            int multiSum, x, kontrolCifre;

            // Any other length throws, including empty input; non-digit characters make
            // Convert.ToInt32 throw.
            if (paymentRef.Length != 15)
            {
                throw new Exception("Udregning af kontrolCifre kan kun ske på et 15-cifret PaymentRef");

            }


            multi = 2;
            multiSum = 0;


            for (int i = 0; i < paymentRef.Length; i++)
            {
                // Reads from the rightmost digit, so the rightmost digit is weighted 2. For
                // example, 7 times 2 gives 14, which adds 1 + 4 = 5.
                int tmp = Convert.ToInt32(paymentRef.Substring(paymentRef.Length - 1 - i, 1)) * multi;



                // A product is at most 18, so splitting it into two digits gives its digit sum.
                if (tmp >= 10)
                {

                    int tmp1 = Convert.ToInt32(tmp.ToString().Substring(0, 1));
                    int tmp2 = Convert.ToInt32(tmp.ToString().Substring(1, 1));


                    multiSum += tmp1 + tmp2;
                }
                else

                    multiSum += tmp;


                multi = multi == 2 ? 1 : 2;
            }


            // Example: a sum of 43 gives x = 3 and a check digit of 7, and a sum of 40 gives 0.
            x = multiSum % 10;
            if (x != 0)
            {
                kontrolCifre = 10 - x;
            }
            else
                kontrolCifre = 0;


            return kontrolCifre;
        }
    }
}
