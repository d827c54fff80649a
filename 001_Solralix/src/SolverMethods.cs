/*
 * Enumerates solver and integrator choices; BW_EULER's value 3 equals EXTERNAL combined with
 * EULER.
 */
using System;
using System.Windows.Forms;
using SolralixSerializer;

namespace Solralix
{
    [Flags]
    public enum EQUATION_SOLVER
    {   
        EXTERNAL=0x01,
        NEWTON=0x02
    }
    [Flags]
    public enum INTEGRATOR
    {
        EXTERNAL=0x01,
        EULER=0x02,BW_EULER=0x03,RUNGE_KUTTA=0x04
    }
}
