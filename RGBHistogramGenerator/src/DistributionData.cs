/*
 * Holds weighted image moments and derives a centroid, an orientation angle and two sizes from
 * them. Any moment that is zero or negative is replaced by 1 first, so a blank image never divides
 * by zero. The centroid comes from DistributionCalculator. CalculateSize then builds covariance
 * terms around it and yields the angle plus an elliptical width and height scaled by the square
 * root of the weight sum. GetWindowSize gives a square from the same sum.
 */
using System;
using System.Drawing;

namespace RGBHistogramGenerator
{
  public class DistributionData
  {
		public const double COEFICITN_SIZE = 1.9;
		private const float DEGREES_180 = 180.0f;
		private const float DEGREES_360 = 360.0f;

    #region Promenne
    private Point _centroidPosition;
    private Size _distributionSize;

    private float _zeroMoment;
    private float _firstMomentX;
    private float _firstMomentY;
    private float _firstMomentXY;
    private float _secondMomentX;
    private float _secondMomentY;

		private double _angle;
		private Size _size;
    #endregion

    #region Properties
    public Point CentroidPosition
    {
      get { return _centroidPosition; }
    }

    public Size DistributionSize
    {
      get { return _distributionSize; }
    }

    public float ZeroMoment
    {
      get { return _zeroMoment; }
    }

    public float FirstMomentX
    {
      get { return _firstMomentX; }
    }

    public float FirstMomentY
    {
      get { return _firstMomentY; }
    }

    public float FirstMomentXY
    {
      get { return _firstMomentXY; }
    }

    public float SecondMomentX
    {
      get { return _secondMomentX; }
    }

    public float SecondMomentY
    {
      get { return _secondMomentY; }
    }

		public double Angle
		{
			get { return _angle; }
		}

		public Size Size
		{
			get { return _size; }
		}

		public double AngleInRadians
		{
			// _angle comes from the arctangent, so it is already in radians.
			get {return _angle;}
		}

		public double AngleInDegrees
		{
			// Multiplies by 180/π, stored as a float constant, to convert the radian angle.
			get { return 57.295780181884765625 * _angle; }
		}
    #endregion

    #region Konstruktory
    public DistributionData()
    {
    }

    public DistributionData( float zeroMoment,
                             float firstMomentX,
                             float firstMomentY,
                             float firstMomentXY,
                             float secondMomentX,
                             float secondMomentY )
    {
			this._zeroMoment = ValidateInput( zeroMoment );
			this._firstMomentX = ValidateInput( firstMomentX );
			this._firstMomentY = ValidateInput( firstMomentY );
			this._firstMomentXY = ValidateInput( firstMomentXY );
			this._secondMomentX = ValidateInput( secondMomentX );
			this._secondMomentY = ValidateInput( secondMomentY );

			// CalculateAngle needs the centroid, so it runs after it. CalculateSize then
			// recomputes _angle from the same terms in double, so the stored angle is the one from
			// CalculateSize.
			this._centroidPosition = DistributionCalculator.GetCentroidPosition( _zeroMoment, this._firstMomentX, this._firstMomentY );
			CalculateAngle();
			CalculateSize();
			this._size = GetWindowSize();
    }
    #endregion

		/// <summary>
		/// NEVYUZIVAT POUZE PROTOZE DATA V TOMTO OBJEKTU NEODPOVIDAJI SKUTECNYM DATUM
		/// </summary>
		/// <param name="r"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void AddValueToRecalculation(byte r, int x, int y)
		{
			// Moments are float sums, so large images lose precision in the second moments. The
			// products are float too, so they do not overflow an int.
			this._zeroMoment += ( r );
			this._firstMomentX += ( r * x );
			this._firstMomentY += ( r * y );
			this._firstMomentXY += ( (float)r * x * y );
			this._secondMomentX += ( (float)r * x * x );
			this._secondMomentY += ( (float)r * y * y );
		}

		/// <summary>
		/// Recomputes centroid and size from the stored moments but not the angle from
		/// CalculateAngle; the angle comes from CalculateSize.
		/// </summary>
		public DistributionData GetDistributionData()
		{
			this._zeroMoment = ValidateInput( _zeroMoment );
			this._firstMomentX = ValidateInput( _firstMomentX );
			this._firstMomentY = ValidateInput( _firstMomentY );
			this._firstMomentXY = ValidateInput( _firstMomentXY );
			this._secondMomentX = ValidateInput( _secondMomentX );
			this._secondMomentY = ValidateInput( _secondMomentY );

			this._centroidPosition = DistributionCalculator.GetCentroidPosition( _zeroMoment, this._firstMomentX, this._firstMomentY );

			CalculateSize();
			this._size = GetWindowSize();

			return this;
		}


		#region Pomocny

		/// <summary>
		/// Maps 0 and negative values to 1, so _zeroMoment is never zero when it is used as a
		/// divisor.
		/// </summary>
		private float ValidateInput(float value)
		{
			if (value <= 0)
				value = 1;
			return value;
		}


		private void CalculateAngle()
		{
			int x = _centroidPosition.X;
			int y = _centroidPosition.Y;

			float a = 2 * ( _firstMomentXY / _zeroMoment - x * y );
			float b = _secondMomentX / _zeroMoment - x * x;
			float c = _secondMomentY / _zeroMoment - y * y;
			_angle = (float)( Math.Atan( a / ( b - c ) ) / 2 );
		}

		/// <summary>
		/// POKUD TO NEBUDE NA 0 - UZIVAJ OSVED
		/// </summary>
		private void CalculateSize()
		{
			int x = _centroidPosition.X;
			int y = _centroidPosition.Y;

			// a and c are the variances in x and y, and b is twice the covariance. Each is a
			// moment average minus a product of the integer centroid coordinates.
			double a = ( _secondMomentX / _zeroMoment - Math.Pow( x, 2 ) );
			double b = 2 * ( _firstMomentXY / _zeroMoment - x * y );
			double c = ( _secondMomentY / _zeroMoment - Math.Pow( y, 2 ) );
			// d is the square root of b² plus (a − c)², so (a + c ± d)/2 are the covariance
			// eigenvalues. temp1 and temp2 are their square roots: the spread along the long and
			// the short axis.
			double d = Math.Sqrt( Math.Pow( b, 2 ) + ( Math.Pow( a, 2 ) - 2 * a * c + Math.Pow( c, 2 ) ) );

			double temp1 = Math.Sqrt( ( a + c + d ) / 2 );
			double temp2 = Math.Sqrt( ( a + c - d ) / 2 );
			_angle = 0.5 * Math.Atan( b / ( a - c ) );

			//this could be calculated inside of the image
			double temp3 = Math.Sqrt( _zeroMoment / 256.0 ) * COEFICITN_SIZE;
			// Width times height equals temp3 squared, and the axis ratio decides the split. For
			// example, _zeroMoment 25600 gives temp3 = 10 × 1.9 = 19. With temp1/temp2 = 4, the
			// height is 38 and the width is 9.5, which truncates to 9.
			double distributionHeight = Math.Sqrt( temp1 / temp2 ) * temp3;
			double distributionWidth = Math.Sqrt( temp2 / temp1 ) * temp3;
			_distributionSize = new Size( (int)distributionWidth, (int)distributionHeight );
		}

		/// <summary>
		/// The cast truncates the square root before doubling, so the side is always even: 30000
		/// gives √117.2 ≈ 10.8, then 10, then 20.
		/// </summary>
		private Size GetWindowSize()
		{
			//problem toto umozni vypocet vetsi velikosti, ale zase bude pouzit jako obdelnik
			int width = (int)Math.Sqrt( _zeroMoment / 256.0 ) * 2;
			return new Size( width, width );
		}

		public override string  ToString()
		{
			return string.Format( "Centroid: {0} , Size {1}", CentroidPosition, DistributionSize );
		}
		#endregion
	}
}
