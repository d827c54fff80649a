using System;
using System.IO;
using Solralix;
using SolralixSerializer;
using System.Collections.Generic;

namespace Solralix
{
	/// <summary>
	/// DelayedVariable is a non-differential variable with a state without limit.
	/// </summary>
	/// <remarks>The variables held by the DelayedVariable can be referenced as the delayed ones.</remarks>
	public class DelayedVariable : Variable
	{
		private int m_Length = 0;
		private int m_Count = 0;
		private DVector m_Values;
		private DVector m_Times;
		internal  DelayedVariable Next;

		private static double Eps = 1E-5;

		public DelayedVariable() : base() {
		}
		public DelayedVariable( Processor pr ) : base( pr ) {
		}
		public DelayedVariable( Processor pr, string name ) : base( pr, name ) {
		}

		/// <summary>
		/// Copy a DelayedVariable
		/// </summary>
		/// <param name="name">Specify its name</param>
		/// <returns></returns>
		public override Variable Clone( string name )
		{
			// Deep-copies the history vectors so the clone and the original record their histories
			// independently.
			DelayedVariable dv = (DelayedVariable)(object)base.Clone( name );
			dv.m_Length = m_Length;
			dv.m_Count = m_Count;
			dv.m_Values = m_Values.Clone();
			dv.m_Times = m_Times.Clone();
			return dv;
		}

		/// <summary>
		/// Save contents to a text file.
		/// </summary>
		/// <param name="parent">The object which wants to save this object</param>
		/// <param name="sw">An output stream</param>
		public override void SaveContents( object parent, TextWriter sw )
		{
			base.SaveContents( parent, sw );
			// The counters record is written before the vectors, and RestoreContents reads them
			// back in the same order.
			DIO.WriteArrayRecord<int>( sw, "Delay Counters", new int[]{ m_Length, m_Count} );
			DIO.WriteArrayRecord<object>( sw, "DVectors", new object[]{ m_Values, m_Times}, DIO.ObjectToString );
			if( m_Values != null )
				m_Values.SaveContents( this, sw );
			if( m_Times != null )
				m_Times.SaveContents( this, sw );
		}

		/// <summary>
		/// Restore contents from a text file.
		/// </summary>
		/// <param name="parent">The object which wants to restore this object.</param>
		/// <param name="sr">An input stream which has some records.</param>
		public override void RestoreContents( object parent, TextReader sr )
		{
			base.RestoreContents( parent, sr );
			int[] values = DIO.ReadVectorRecord<int>( sr, "Delay Counters", null, DIO.ParseInt );
			m_Length = values[0];
			m_Count  = values[1];
			object[] arrays = DIO.ReadVectorRecord<object>( sr, "DVectors", null, DIO.ParseObject );
			m_Values = (DVector)arrays[0];
			m_Times  = (DVector)arrays[1];
			if( m_Values != null )
				m_Values.RestoreContents( this, sr );
			if( m_Times != null )
				m_Times.RestoreContents( this, sr );
		}

		/// <summary>
		/// Initlaize a DelayedVariable with specified GVector values.
		/// </summary>
		/// <param name="maxDelayCount">memories reserved to hold bact values</param>
		public void Init( int maxDelayCount )
		{
			Init( maxDelayCount, (double[])null, (double[])null );
		}

		/// <summary>
		/// Required for calling by SolralixFunction to compute the delayed value.
		/// </summary>
		/// <param name="pr">The processor with which this variable is associated.</param>
		/// <param name="self">itself as a general variable</param>
		/// <param name="time">current independent variable</param>
		/// <param name="step">the step interval currently using</param>
		/// <returns>time</returns>
		public override double OnComputeValueAt(Processor pr, Variable self, double time, double step)
		{
			List<Variable> l = self.RightSideVariables;
			// The second right-side variable holds the delay, so the value is looked up at time
			// minus the delay.
			double value = ((DelayedVariable)self).ComputeDelayValueAt( time - l[1].Value, pr.SteadyStateComputation );
			return value;
		}

		/// <summary>
		/// Compute the integration interval to cover the description V.
		/// </summary>
		/// <param name="pr">The processor for solver's environment.</param>
		/// <param name="V">Volume to be stepped</param>
		/// <returns></returns>
		public virtual double ComputeTimeOfIntegration( Processor pr, double V )
		{
			if( Math.Abs( V ) < 1.0E-15 ) {
				return 0;
			}
			double dVelocity;
			// Without at least two history samples, or in steady state, the current velocity is
			// assumed constant, so time = V / velocity.
			if( m_Count <= 1 || pr.SteadyStateComputation ) {
				dVelocity = RightSideVariables[0].Value;
				if( Math.Abs( dVelocity ) < 1.0E-15 ) {
					GException.Throw( RESULT.ERROR_UNABLE_TO_COMPUTE, "速度変数 " + RightSideVariables[0].Name + " の値がゼロなので、経過時間が無限大になります。" );
				}
				return V / dVelocity;
			}

			double dTimeTotal  = 0;
			double dSumVolume  = 0;
			double dSumVelocity = 0;
			// The history is walked backward from the newest sample, and the volume is accumulated
			// with trapezoid-averaged velocities until V is covered.
			for( int i = m_Count - 1; i > 0; i -- ) {
				double dVelocityM = ( m_Values[i-1] + m_Values[i] ) / 2.0;
				double dTimeDiff  = m_Times[i] - m_Times[i-1];
				dSumVolume  += dVelocityM * dTimeDiff;
				dTimeTotal  += dTimeDiff; 
				dSumVelocity += dVelocityM;
				double dV = V - dSumVolume;

				if( ( V > 0 && dV <= 0 ) || ( V < 0 && dV >= 0 ) ) {
					// The elapsed time is scaled by the fraction of the accumulated volume that V
					// needs.
					return dTimeTotal * Math.Abs( V / dSumVolume );
				}
			}
			if( Math.Abs( dSumVelocity ) < 1.0E-15 ) {
				GException.Throw( RESULT.ERROR_UNABLE_TO_COMPUTE, "速度変数 " + RightSideVariables[0].Name + " の平均値がゼロなので、経過時間が無限大になります。" );
			}
			// If the history does not cover V, the sum of velocities times (count - 1) is used as
			// a fallback estimate.
			return V / dSumVelocity * ( m_Count - 1 );
		}

		internal void Init( int maxDelayCount, DVector values, DVector times )
		{
			m_Length = maxDelayCount;
			// The history buffer keeps at least 2 samples, because the full-buffer shift in Push
			// needs inMax >= 1.
			if( maxDelayCount <= 0 )
				m_Length = 2;
			m_Values = new DVector( m_Length );
			m_Times  = new DVector( m_Length );
			SetFlag( USERFLAG.VOLATILE );
			Reset();
			SetFlag( USERFLAG.VOLATILE );
			if( values != null && times != null ) {
				int maxArray = values.Length;
				if( maxArray < times.Length )
					maxArray = times.Length;
				// The loop runs to the longer of the two arrays, so values and times are expected
				// to have equal length.
				for( int i = 0; i < maxArray; i ++ ) {
					Push( values[i], times[i] );
				}
			}
		}

		/// <summary>
		/// Initlaize a DelayedVariable with specified Array values.
		/// </summary>
		/// <param name="maxDelayCount">memories reserved to hold bact values</param>
		/// <param name="values">values</param>
		/// <param name="times">times</param>
		public void Init( int maxDelayCount, double[] values, double[] times )
		{
			m_Length = maxDelayCount;
			if( maxDelayCount <= 0 )
				m_Length = 2;
			m_Values = new DVector( m_Length );
			m_Times  = new DVector( m_Length );
			SetFlag( USERFLAG.VOLATILE );
			Reset();
			SetFlag( USERFLAG.VOLATILE );
			if( values != null && times != null ) {
				int maxArray = values.Length;
				if( maxArray < times.Length )
					maxArray = times.Length;
				for( int i = 0; i < maxArray; i ++ ) {
					Push( values[i], times[i] );
				}
			}
		}



		/// <summary>
		/// Clear off the contents in the delayed values.
		/// </summary>
		/// <remarks>Clear off the contents in the delayed values.</remarks>
		public void Reset()
		{
			m_Count = 0;
		}
		
		/// <summary>
		/// Get the allocated space.
		/// </summary>
		public int Length {
			get {
				return m_Length;
			}
		}

		/// <summary>
		/// Get how many number of values are filled.
		/// </summary>
		public int Count {
			get {
				return m_Count;
			}
		}

		/// <summary>
		/// Get Times handled internallly.
		/// </summary>
		public double[] Times {
			get {
				return m_Times.ToArray();
			}
		}

		/// <summary>
		/// Get Values handled internallly.
		/// </summary>
		public double[] Values {
			get {
				return m_Values.ToArray();
			}
		}

		/// <summary>
		/// Store values for intlodation or extrapolation.
		/// </summary>
		/// <param name="value">value to be stored</param>
		/// <param name="time">time to be stored</param>
		public void Push( double value, double time )
		{
			int inMax = m_Count - 1;
			if( m_Count <= 0 ){
				m_Values[0] = value;
				m_Times[0]  = time;
				m_Count = 1;
				m_Values.Count = m_Count;
				m_Times.Count  = m_Count;
				return;
			}

			// 限りなく時間の近いもの
			if( time + Eps > m_Times[inMax] && time - Eps < m_Times[inMax] ) {
				m_Values[inMax] = value;
				m_Times[inMax]  = time;
				return;
			}

			// 履歴コンテナの持つ最小値よりもさらに小さい値
			// time1, time2, time3,...,timeTau2,timeTau,... 今が timeTau2の場合
			if( time - RightSideVariables[2].Value < m_Times[inMax] ) {
				return;
			}

			// 満杯に場合には更新
			if( m_Count >= m_Length ) {
				// vectors must have (inMax >= 1)
				for( int i = 0; i < inMax; i ++ ) {
					m_Values[i] = m_Values[i+1];
					m_Times[i] = m_Times[i+1];
				}
			} else {
				m_Count ++;
				inMax = m_Count - 1;
				m_Values.Count = m_Count;
				m_Times.Count  = m_Count;
			}
			m_Values[inMax] = value;
			m_Times[inMax] = time;
		}

		/// <summary>
		/// Compute the delayed value at time.
		/// </summary>
		/// <param name="time">search time</param>
		/// <returns>computed delayed value</returns>
		public double ComputeDelayValueAt( double time, bool fSteady )
		{
			// In steady state the delay is ignored and the current input value is returned.
			if( fSteady ) {
				return RightSideVariables[0].Value;
			}
			if( m_Count <=0 ){
				return this.Value;
			}
			// Outside the recorded time range, Interpolate clamps to the first or last stored
			// value.
			return GMath.Interpolate( time, m_Times, m_Values );
		}
	}
}
