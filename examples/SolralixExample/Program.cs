using System;
using System.IO;
using SellaRex;
using Solralix;
using SolralixSerializer;

namespace SolralixExample {
    /// <summary>
    /// A small Solralix model: an integrator x' = -x (x(0) = 1), an algebraic loop u = 2 - v,
    /// v = u^3 (that is u + u^3 = 2, solved by Newton) and a transport delay d(t) = u(t - tau).
    /// </summary>
    public static class SolralixModel {
        public const double Tau = 0.3;

        /// <summary>Builds and orders the model; the SellaRex viewer reuses it.</summary>
        public static Processor Build(INTEGRATOR method, bool useMklSolver) {
            Processor pr = new Processor("SolralixExample") { IntegrationMethod = method, UseMklSolver = useMklSolver };
            Variable x = new Variable(pr, "x", USERFLAG.INTEGRATED | USERFLAG.PRINT_EVERY_TIME, 1.0);
            Variable dx = new Variable(pr, "dx", USERFLAG.NULL, 0.0, x);
            x.SetRightSideVariables(dx);
            Variable u = new Variable(pr, "u", USERFLAG.PRINT_EVERY_TIME, 0.5);
            Variable v = new Variable(pr, "v", USERFLAG.NULL, 0.0, u);
            u.SetRightSideVariables(v);
            Variable tau = new Variable(pr, "tau", USERFLAG.SET, Tau);
            Variable dt = new Variable(pr, "dt", USERFLAG.SET, 0.05);
            DelayedVariable d = new DelayedVariable(pr, "d");
            d.Flag = USERFLAG.PRINT_EVERY_TIME;
            d.SetRightSideVariables(u, tau, dt);
            d.Init(100);
            Attach(pr);
            return pr;
        }

        /// <summary>Sets the delegates (DIO saves no delegates: call it again on a loaded model).</summary>
        public static void Attach(Processor pr) {
            foreach (Variable var in pr.Variables) {
                switch (var.Name.Replace("#T", "")) {
                    case "dx": var.ComputeValueAt = (p, s, t, h) => -s[1]; break;
                    case "u": var.ComputeValueAt = (p, s, t, h) => 2.0 - s[1]; break;
                    case "v": var.ComputeValueAt = (p, s, t, h) => s[1] * s[1] * s[1]; break;
                }
            }
        }
    }

    public static class Program {
        /// <summary>Runs the model from 0 to 1 with step 0.1 and prints x, u, d at every step; returns the result.</summary>
        public static RESULT Run(Processor pr, string title) {
            Console.WriteLine("== " + title);
            Variable x = pr.Variable("x"), u = pr.Variable("u"), d = pr.Variable("d");
            pr.AfterAlgebraicComputation = (p, t, h, f) =>
                Console.WriteLine("t={0,4:0.0}  x={1:0.000000000}  u={2:0.000000000}  d={3:0.000000000}", t, x.Value, u.Value, d.Value);
            RESULT r = pr.Run(0.0, 1.0, 0.1);
            Console.WriteLine("Run: " + Processor.ResultString(r) + "   |x(1) - e^-1| = " + Math.Abs(x.Value - Math.Exp(-1)).ToString("0.0e+0"));
            return r;
        }

        [STAThread]
        public static int Main(string[] args) {
            Processor.Silent = true;
            string file = Path.Combine(Path.GetTempPath(), "SolralixExample.txt");
            foreach (INTEGRATOR method in new[] { INTEGRATOR.RUNGE_KUTTA, INTEGRATOR.EULER }) {
                foreach (bool mkl in new[] { false, true }) {
                    Processor pr = SolralixModel.Build(method, mkl);
                    RESULT r = pr.DeterminateOrder();
                    if (r != RESULT.OK) { Console.WriteLine("DeterminateOrder: " + Processor.ResultString(r)); return 1; }
                    Run(pr, method + (mkl ? ", native solver" : ", managed solver"));
                }
            }

            Processor saved = SolralixModel.Build(INTEGRATOR.RUNGE_KUTTA, true);
            saved.DeterminateOrder();
            using (StreamWriter sw = new StreamWriter(file)) DIO.Serialize("Model", sw, saved, null);
            Processor loaded;
            using (StreamReader sr = new StreamReader(file)) loaded = (Processor)DIO.Deserialize("Model", sr, null);
            SolralixModel.Attach(loaded);
            Run(loaded, "loaded from " + file);

            // A model whose equations cannot be paired: w has neither equation nor inputs.
            Processor bad = new Processor("Unpaired");
            new Variable(bad, "w", USERFLAG.PRINT_EVERY_TIME, 0.0);
            RESULT rb = bad.DeterminateOrder();
            Console.WriteLine("Unpaired model: " + rb + ": " + Processor.ResultString(rb));

            // The model in the SellaRex viewer, opening on its graphs: one per printed variable, all on one page.
            Processor viewed = SolralixModel.Build(INTEGRATOR.RUNGE_KUTTA, true);
            viewed.DeterminateOrder();
            SellaRexBox box = new SellaRexBox();
            box.FirstPage = OPEN_PAGE.PAGE_GRAPH;
            box.Canvas.GraphsY = 3;
            box.Show(null, viewed, 0.0, 1.0, 0.1);
            return 0;
        }
    }
}
