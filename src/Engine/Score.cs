/*
 * Keeps the points of the latest scoring event and their running total.
 */
namespace Pixo.Engine
{
    public class Score
    {
        private int amount;
        private int points;

        #region Constructors
        public Score()
        {

        }

        /// <summary>
        /// Points are the value World returns for code times multiplier, plus cleansPicross times
        /// world.PicrossValue; a value of 10, multiplier 2, cleansPicross 3 and PicrossValue 5 give
        /// 35.
        /// </summary>
        public void CalculatePoints(int code, int multiplier, int cleansPicross, World world)
        {
            points = world.GetObjetoValorByIndex(code) * multiplier + cleansPicross * world.PicrossValue;
        }
        public int TestCalculatePoints(int code, int multiplier, int cleansPicross, World world)
        {
            return  world.GetObjetoValorByIndex(code) * multiplier + cleansPicross * world.PicrossValue;
        }
        /// <summary>
        /// Adds the stored Points to Amount, so it must follow CalculatePoints, and each extra call
        /// adds the same points again.
        /// </summary>
        public void CalculateAmount()
        {
            amount += Points;
        }
        #endregion

        #region Getters
        public int Points
        {
            get { return points; }
        }
        public int Amount
        {
            get { return amount; }
        }
        #endregion
    }
}
