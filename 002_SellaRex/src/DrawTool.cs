/*
 * Picks tidy axis bounds and a tick count for a value range. RoundMinMax pairs every leading
 * figure from Figures with every span count from Spans. For each pair it derives a step from the
 * figure and the range's power of ten. It keeps the pair whose spans cover the rounded range with
 * the shortest total length, writes the rounded minimum and maximum, and returns the span count,
 * or -1 if no pair fits. Both arrays are static, so the Spans setter on any instance changes the
 * candidates for every caller.
 */
using System;

//##############################################################################
namespace SellaRex
{
    /************************************************************************//**
     * :DrawTool
     * <summary>
     * 축의 간격 계산을 수행한다.
     * </summary>
     ****************************************************************************/
    internal class DrawTool
    {
        //**********************************************************************
        // PRIVATE MEMBERS
        //==============================================================================
        /******************************************************************//**
         * :DrawTool::m_iFigures DrawTool::Figures을 위한 멤버 변수.
         *********************************************************************/
        static private int[] m_iFigures = {1, 2, 3, 4, 5, 15, 25};

        //==============================================================================
        /******************************************************************//**
         * :DrawTool::m_iSpans DrawTool::Spans을 위한 멤버 변수.
         *********************************************************************/
        static private int[] m_iSpans = {3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15};

        //==============================================================================
        /******************************************************************//**
         * <summary>
         * Gets and SetS Figures
         * </summary>
         *********************************************************************/
        static public int[] Figures {
            get
            {
                return m_iFigures;
            }

            // The array is stored by reference, not copied, so later edits to its elements change
            // the candidates RoundMinMax uses; a null array makes its Length read throw.
            set
            {
                m_iFigures = value;
            }
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         * Gets and SetS Spans
         * </summary>
         *********************************************************************/
        public int[] Spans
        {
            get
            {
                return m_iSpans;
            }

            // Although this is an instance property, it writes the static field, so it changes the
            // spans seen by every instance and by the static RoundMinMax.
            set
            {
                m_iSpans = value;
            }
        }
        // PRIVATE MEMBERS
        //**********************************************************************
        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  Optimization
         * </summary>
         * <param name="dMax">Max</param>
         * <param name="dMin">Min</param>
         * <param name="dRMax">RMax</param>
         * <param name="dRMin">RMin</param>
         *********************************************************************/
        static public int RoundMinMax(float dMax, float dMin, out float dRMax, out float dRMin)
        {
            double dRange, d10Quad, dToCalc, d10Quot, d10Ceil;
            double dVal = 0;
            double dNewStepSz, dThisDeviation;
            int iMinIndex = -1, iSpanIndex = -1;
            int iDecCal, iQuadCnt;
            int i, j, k;

            int[] pFigures = Figures;
            int[] pSpans = m_iSpans;

            int iFigs = pFigures.Length;
            int iSpans = pSpans.Length;

            // The outputs start as the inputs, so on a -1 return the caller gets its own bounds
            // back unchanged.
            dRMax = dMax;
            dRMin = dMin;

            if ((dMax <= dMin) || (iFigs <= 0) || (iSpans <= 0))
                return -1;

            dRange = dMax - dMin;
            // d10Quad is the power of ten at or below the range: a range of 37 gives log10 of
            // about 1.57, floor 1, so 10.
            d10Quad = Math.Pow(10, Math.Floor(Math.Log10(dRange)));
            // First attempt is made to get the Maximum and Minimum values of the even
            // multiple of figures and decimal places in division of distance between the one that is provided 
            // and then the one that is loose is indicated. 
            for (k = 0; k < 2; k++) {
                // This runs only on the second pass, when no pairing fitted on the first; the base
                // step grows tenfold, giving coarser steps that need fewer spans.
                if (k == 1)
                    d10Quad *= 10;

                for (i = 0; i < iFigs; i++) {
                    for (j = 0; j < iSpans; j++) {
                        iDecCal = pFigures[i] * pSpans[j];
                        if (iDecCal <= 1)
                            continue;

                        // The divisor is the power of ten below the product's digit count, so
                        // products of two or more digits shrink the step; products of five or more
                        // digits are skipped.
                        if (iDecCal < 10)
                            iQuadCnt = 1;
                        else if (iDecCal < 100)
                            iQuadCnt = 10;
                        else if (iDecCal < 1000)
                            iQuadCnt = 100;
                        else if (iDecCal < 10000)
                            iQuadCnt = 1000;
                        else
                            continue;

                        // dToCalc is the step between ticks for this pairing.
                        dToCalc = d10Quad * pFigures[i] / iQuadCnt;

                        // Both branches round the minimum down to a step multiple, toward negative
                        // infinity, and the next block rounds the maximum up, so the rounded range
                        // always holds the inputs.
                        if (dMin > 0)
                            d10Quot = Math.Floor(dMin / dToCalc) * dToCalc;
                        else
                            d10Quot = (-1) * Math.Ceiling((-1) * dMin / dToCalc) * dToCalc;

                        if (dMax > 0)
                            d10Ceil = Math.Ceiling(dMax / dToCalc) * dToCalc;
                        else
                            d10Ceil = (-1) * Math.Floor((-1) * dMax / dToCalc) * dToCalc;
                        
                        // This is the number of steps the rounded range spans; the pairing fits
                        // when its span count is at least this, with 0.001 allowed for floating
                        // error.
                        dThisDeviation = (d10Ceil - d10Quot) / dToCalc;
                        dNewStepSz = pSpans[j] * dToCalc;

                        if ((pSpans[j] - dThisDeviation) > (-0.001)) {
                            // The shortest total length, span count times step, wins; a tie keeps
                            // the earlier pairing because the comparison is strict.
                            if (iMinIndex == -1) {
                                dVal = dNewStepSz;
                                iMinIndex = i;
                                iSpanIndex = j;
                            } else if (dNewStepSz < dVal) {
                                dVal = dNewStepSz;
                                iMinIndex = i;
                                iSpanIndex = j;
                            }
                        }
                    }
                }
                //Extend two times if closing one can not be found.
                if (iMinIndex != -1)
                    break;
            }
            // If not then it returns failure.
            if (iMinIndex == -1)
                return -1;

            // For dMin 0 and dMax 37, figure 1 with span 4 gives step 10 and length 40, and figure
            // 3 with span 13 gives step 3 and length 39. Figure 25 with span 15, product 375 and
            // divisor 100, gives step 2.5 and length 37.5, the shortest, so the result is 0 to
            // 37.5 in 15 spans.
            iDecCal = pFigures[iMinIndex] * pSpans[iSpanIndex];
            // The chosen product already passed the under-10000 test, so this gives the same
            // divisor as the loop, and d10Quad still holds the value of the pass that found it.
            iQuadCnt = (iDecCal < 10 ? 1 : (iDecCal < 100 ? 10 : (iDecCal < 1000 ? 100 : 1000)));

            dToCalc = d10Quad * pFigures[iMinIndex] / iQuadCnt;
            if (dMin > 0)
                dRMin = (float)(Math.Floor(dMin / dToCalc) * dToCalc);
            else
                dRMin = (float)((-1.0f) * Math.Ceiling((-1) * dMin / dToCalc) * dToCalc);
            // The maximum is rebuilt from the minimum plus span count times step, so it lies above
            // the rounded-up maximum whenever the span count exceeds the steps needed.
            dRMax = (float)(dRMin + pSpans[iSpanIndex] * dToCalc);
            // The returned count is the number of intervals between dRMin and dRMax.
            return pSpans[iSpanIndex];
        }
    }
}
