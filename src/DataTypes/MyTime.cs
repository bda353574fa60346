/*
 * Holds four integer values, Sekunda, Minuta, Hodina and Den, each behind a plain get/set
 * property. There are no range checks and no carrying between fields, so any int value, including
 * a negative one, is stored exactly as given.
 */
namespace SystemMonitorII.DataTypes
{
    public class MyTime
    {
        private int sekunda;

        private int minuta;

        private int hodina;

        private int den;

        public int Sekunda
        {
            get
            {
                return this.sekunda;
            }
            set
            {
                this.sekunda = value;
            }
        }

        public int Minuta
        {
            get
            {
                return this.minuta;
            }
            set
            {
                this.minuta = value;
            }
        }

        public int Hodina
        {
            get
            {
                return this.hodina;
            }
            set
            {
                this.hodina = value;
            }
        }

        public int Den
        {
            get
            {
                return this.den;
            }
            set
            {
                this.den = value;
            }
        }

        /// <summary>
        /// Leaves every field at its default of 0, so callers fill the values through the
        /// properties afterwards.
        /// </summary>
        public MyTime()
        {
        }
    }
}
