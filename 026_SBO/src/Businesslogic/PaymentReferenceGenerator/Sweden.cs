using System;

namespace SBO.Businesslogic.PaymentReferenceGenerator
{
    /// <summary>
    /// Builds a payment reference: document number, then a length digit, then a check digit.
    /// Example: 123 gives "1235" (length 3+2=5), then check digit 1, so "12351".
    /// </summary>
    public class Sweden
    {
        /// <summary>
        /// docNum must be zero or positive; a minus sign is not a digit and makes Convert.ToInt32
        /// throw FormatException.
        /// </summary>
        public static string GenerateReference(int docNum)
        {
            //Start the algorithm with the number that should be used in Sweden 1-n
            //Start off by adding a control char for the entire length to the number
            return CalculateModulusControlChar(AddLenghtControlChar(docNum.ToString()));
        }

        //Calculate the last number in the row,from there the rest of the numbers can be added
        //Add the complete control number to the reference as the last number
        private static string CalculateModulusControlChar(string referenceWithLenghtControlChar)
        {
            // Weights run 2,1,2,1 starting from the rightmost digit, which here is the length
            // digit. For "1235": 5*2=10 gives 1+0=1, 3*1=3, 2*2=4, 1*1=1, so the total is 9.
            int total = 0;
            char[] referenceArray = referenceWithLenghtControlChar.ToCharArray();
            //Every second number is multiplied by two in the formula
            int countMultiplyBy = 2;

            //Make the reference numeric
            //counting for each nr in the row
            for (int i = (referenceArray.Length - 1); i >= 0; i--)
            {
                //Multiply each nr. by multiplyNr
                int calc = Convert.ToInt32(referenceArray[i].ToString()) * countMultiplyBy;

                //If the multiplyed value <10 add value to total
                if (calc < 10)
                {
                    //Add value to total so we can calculate the controlnumber
                    total += calc;
                }
                else
                {
                    //If 10 or larger add the digits together like 12, 1+2=3
                    int nr1 = Convert.ToInt32(calc.ToString().Substring(0, 1));
                    // A digit times 2 is at most 18, so calc always has exactly two digits in this
                    // branch.
                    int nr2 = Convert.ToInt32(calc.ToString().Substring(1, 1));
                    total += nr1 + nr2;
                }

                //Change countMultiplyBy
                //2,1,2,1,2,1 etc
                if (countMultiplyBy == 1)
                {
                    // Toggles the weight between 1 and 2 for the next digit to the left.
                    countMultiplyBy++;
                }
                else
                {
                    countMultiplyBy--;
                }
            }

            //Every number ending with a zero is controlled to be OK
            //calculates the controlnumber by adding ones until roundedTotal%10=0
            int roundedTotal = total;
            // Rounds up to the next multiple of ten. A total already ending in 0 gives check digit
            // 0, so the result is always one digit, 0 to 9.
            while (roundedTotal%10 != 0)
            {
                roundedTotal++;
            }

            //roundedTotal is now a number ending with zero,subtract the sum from it to get the controlnumber
            int controlNr = roundedTotal - total;

            //Add the complete control number to the reference
            return referenceWithLenghtControlChar + controlNr;
        }

        //Calculates a control number of the entire reference 2-20 (13)
        //No need to multiply with 7,3,1,7... in the formula
        private static string AddLenghtControlChar(string referenceWithoutControlChars)
        {
            // The +2 counts the length digit and the check digit themselves. Example: a 3-digit
            // number gives 5, so the finished reference is 5 characters long.
            int sumOfReference = referenceWithoutControlChars.Length + 2;
            //The length can not be higher than 10,so subtract to get the nr. in one digit
            while (sumOfReference >= 10)
            {
                // Keeps only the last digit of the length, so an 8-digit number gives 10, which
                // becomes 0.
                sumOfReference -= 10;
            }

            //Add lenght control char to the ref
            referenceWithoutControlChars = referenceWithoutControlChars + sumOfReference;
            // The check digit is added after this step, so it also covers the length digit.
            return referenceWithoutControlChars;
        }
    }
}
