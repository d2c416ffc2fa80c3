/*
 * Stores large numbers as a double mantissa coreValue times ten to the power coreExponent. The
 * value setter keeps this normalized, with the exponent a multiple of three and the mantissa no
 * larger than a million. Arithmetic aligns exponents, works on the mantissas, then renormalizes
 * through value = value. Operators act on struct copies, and ValueString prints the mantissa with
 * an abbreviation picked by exponent / 3.
 */
using System;
 
namespace utils
{
    [System.Serializable]
    public struct Value
    {
        public double coreValue;
        public long coreExponent;

        /// <summary>
        /// One static counter, shared by every instance, caps each normalizing loop at 100 steps.
        /// </summary>
        private static int safety;

        public double value
        {
            get
            {
                Regenerate();
                return this.coreValue;
            }
            // For example, 2,500,000 is divided once to 2500 with exponent 3. Going the other way,
            // 999 with exponent 3 becomes 999000 with exponent 0. An exponent of 4 becomes 3 with
            // the mantissa multiplied by ten, and negative exponents are raised by dividing the
            // mantissa.
            set
            {
                this.coreValue = value;
                safety = 0;
                while (this.coreValue > 1E+06 && safety < 100)
                {
                    this.coreValue /= 1000;
                    this.coreExponent += 3;
                    safety++;
                }
                while (this.coreValue < 1000 && this.coreExponent >= 3 && safety < 100)
                {
                    this.coreValue *= 1000;
                    this.coreExponent -= 3;
                    safety++;
                }
                while (this.coreExponent % 3 != 0 && safety < 100)
                {
                    this.coreValue *= 10;
                    this.coreExponent--;
                    safety++;
                }
                while (this.coreExponent < 0 && safety < 100)
                {
                    this.coreValue /= 10;
                    this.coreExponent++;
                    safety++;
                }
            }
        }

        /// <summary>
        /// 2500 with exponent 3 prints "2,500" followed by Exponents[1].abbr. N0 groups digits by
        /// the current culture and rounds away any decimals.
        /// </summary>
        public string ValueString { get { return coreValue.ToString("N0") + Exponent.Exponents[(int)(coreExponent / 3)].abbr; } }
        public string ValueStringDecimal
        {
            get
            {
                // Small plain numbers keep two decimals, so 12.5 prints "12.50".
                if (coreValue < 100 && coreExponent == 0)
                    return coreValue.ToString("F2");
                return ValueString;
            }
        }

        /// <summary>
        /// Only lowers the exponent to a multiple of three by scaling the mantissa up; it does not
        /// apply the setter's other rules.
        /// </summary>
        public void Regenerate()
        {
            safety = 0;
            while (this.coreExponent % 3 != 0)
            {
                this.coreValue *= 10;
                this.coreExponent--;
                safety++;
            }
        }

        public void SetValue(Value v)
        {
            this.coreExponent = v.coreExponent;
            this.coreValue = v.coreValue;
            Regenerate();
        }

        /// <summary>
        /// Works at the smaller exponent. For 5e6 plus 2e3, the larger-exponent mantissa 5 is
        /// scaled to 5000 at exponent 3, and the sum 5002 passes through the setter and stays 5002
        /// with exponent 3.
        /// </summary>
        public void AddValue(Value v)
        {
            long expB = this.coreExponent;
            long expA = v.coreExponent;
            double baseA = this.coreValue;
            double baseB = v.coreValue;

            // After this swap, baseA and expB always belong to the operand with the larger
            // exponent.
            if (expB < expA)
            {
                long temp = expA;
                expA = expB;
                expB = temp;
                double tempB = baseB;
                baseB = baseA;
                baseA = tempB;
            }

            if (expB > expA)
            {
                safety = 0;
                do
                {
                    expB--;
                    baseA *= 10;
                    safety++;
                }
                while (expB > expA && safety < 100);

                this.coreExponent = expB;
                this.value = (baseA + baseB);
            } else
                this.value = (baseA + baseB);

            safety = 0;
            while (this.coreExponent % 3 != 0 && safety < 100)
            {
                this.coreValue *= 10;
                this.coreExponent--;
                safety++;
            }
        }

        /// <summary>
        /// Works at this value's exponent by shifting the other mantissa. For 5e6 minus 2e3, 2
        /// becomes 0.002, leaving 4.998 at exponent 6, which the setter renormalizes to 4998 at
        /// exponent 3.
        /// </summary>
        public void SubtractValue(Value v)
        {
            long expB = this.coreExponent;
            long expA = v.coreExponent;
            double baseA = this.coreValue;
            double baseB = v.coreValue;

            long expDif = expA - expB;
            if (expDif < 0)
            {
                safety = 0;
                while (expA < expB && safety < 100)
                {
                    expA++;
                    baseB /= 10;
                    safety++;
                }
            }
            else if (expDif > 0)
            {
                safety = 0;
                while (expA > expB && safety < 100)
                {
                    expA--;
                    baseB *= 10;
                    safety++;
                }
            }

            this.coreValue = (baseA - baseB);
            this.value = this.value;
        }

        public void MultiplyValue(Value v)
        {
            this.coreValue *= v.coreValue;
            this.coreExponent += v.coreExponent;
            this.value = this.value;
        }

        /// <summary>
        /// A divisor with a zero mantissa leaves the number unchanged apart from renormalizing.
        /// </summary>
        public void DivideValue(Value v)
        {
            if (v.coreValue != 0)
            {
                this.coreValue /= v.coreValue;
                this.coreExponent -= v.coreExponent;
            }
            this.value = this.value;
        }

        /// <summary>
        /// Compares the stored fields directly without normalizing, so equal numbers held in
        /// different layouts compare as unequal.
        /// </summary>
        public static bool operator ==(Value a, Value b)
        {
            return a.coreValue == b.coreValue && a.coreExponent == b.coreExponent;
        }

        public static bool operator !=(Value a, Value b)
        {
            return a.coreValue != b.coreValue || a.coreExponent != b.coreExponent;
        }

        public static bool operator >(Value a, Value b)
        {
            long iexp = a.coreExponent;
            long rexp = b.coreExponent;
            double ibase = a.coreValue;
            double rbase = b.coreValue;

            // Different exponents are compared after scaling each mantissa below 10. For example,
            // 2500e3 against 3e6 becomes 2.5e6 against 3e6, so the answer falls back to 2.5 > 3.
            if (iexp == rexp)
            {
                return (ibase > rbase);
            }

            safety = 0;
            while (ibase >= 10 && safety < 100)
            {
                ibase /= 10;
                iexp++;
                safety++;
            }
            safety = 0;
            while (rbase >= 10 && safety < 100)
            {
                rbase /= 10;
                rexp++;
                safety++;
            }

            if (iexp != rexp)
            {
                return (iexp > rexp);
            }
            return (ibase > rbase);
        }

        public static bool operator <(Value a, Value b)
        {
            long iexp = a.coreExponent;
            long rexp = b.coreExponent;
            double ibase = a.coreValue;
            double rbase = b.coreValue;

            if (iexp == rexp)
            {
                return (ibase < rbase);
            }

            safety = 0;
            while (ibase >= 10 && safety < 100)
            {
                ibase /= 10;
                iexp++;
                safety++;
            }
            safety = 0;
            while (rbase >= 10 && safety < 100)
            {
                rbase /= 10;
                rexp++;
                safety++;
            }

            if (iexp != rexp)
            {
                return (iexp < rexp);
            }
            return (ibase < rbase);
        }

        public static bool operator <=(Value a, Value b)
        {
            return (a < b || a == b);
        }

        public static bool operator >=(Value a, Value b)
        {
            return (a > b || a == b);
        }

        /// <summary>
        /// a is a copy of the left operand, so the operands themselves stay unchanged.
        /// </summary>
        public static Value operator +(Value a, Value b)
        {
            a.AddValue(b);
            return a;
        }

        public static Value operator -(Value a, Value b)
        {
            a.SubtractValue(b);
            return a;
        }

        public static Value operator *(Value a, Value b)
        {
            a.MultiplyValue(b);
            return a;
        }

        public static Value operator /(Value a, Value b)
        {
            a.DivideValue(b);
            return a;
        }

        /// <summary>
        /// Lets a double be assigned directly, normalized through the value setter.
        /// </summary>
        public static implicit operator Value(double x)
        {
            return new Value { value = x };
        }
        public override bool  Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Rebuilds the plain number as mantissa times ten to the exponent before the cast.
        /// </summary>
        public float ToFloat()
        {
            return (float)coreValue * (float)Math.Pow(10, coreExponent);
        }

        public int ToInt()
        {
            return (int)(coreValue * Math.Pow(10, coreExponent));
        }

        public long ToLong()
        {
            return (long)(coreValue * Math.Pow(10, coreExponent));
        }

        public override string ToString()
        {
            return ValueString;
        }
    }

}
