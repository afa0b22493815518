/*
 * Seven double values with defaults from 30 to 1500, each held in a private field and exposed
 * through a read/write property of the same number; nothing validates or links them.
 */
namespace QCHAT_Code
{
    public class payMode
    {
        public payMode()
        {
        }
        /// <summary>
        /// Defaults apply to every new instance; setters replace them per instance only.
        /// </summary>
        private double m3000 = 30.0;
        private double m3001 = 50.0;
        private double m3002 = 100.0;
        private double m3003 = 200.0;
        private double m3004 = 500.0;
        private double m3005 = 800.0;
        private double m3006 = 1500.0;

        public double M3000
        {
            get { return m3000; }
            set { m3000 = value; }
        }

        public double M3001
        {
            get { return m3001; }
            set { m3001 = value; }
        }

        public double M3002
        {
            get { return m3002; }
            set { m3002 = value; }
        }

        public double M3003
        {
            get { return m3003; }
            set { m3003 = value; }
        }


        public double M3004
        {
            get { return m3004; }
            set { m3004 = value; }
        }

        public double M3005
        {
            get { return m3005; }
            set { m3005 = value; }
        }

        public double M3006
        {
            get { return m3006; }
            set { m3006 = value; }
        }

    }
}
