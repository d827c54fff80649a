/*
 * Drives a Processor simulation through one hidden FormDlg that collects and shows samples. Show
 * and Run save the processor's three computation callbacks, swap in the form's handlers and call
 * Initialize, run only if the time range is valid, then restore the callbacks and detach the
 * processor in finally. Show then opens the form modally, while Run never shows it and sets
 * ClearSamplingData to false. Exceptions from either are reported in a message box instead of
 * reaching the caller.
 */
using System;
using Solralix;
using SolralixSerializer;

namespace SellaRex {
    /// <summary>
    /// Row filter for the variable grid, called with the processor and a variable and returning a
    /// string.
    /// </summary>
    public delegate string SolralixVariableFilter(Processor processor, Variable variable);

    public class SellaRexBox {
        /// <summary>
        /// One form per instance, reused by every Show and Run call.
        /// </summary>
        private FormDlg m_Form = new FormDlg();
        private SolralixVariableFilter m_filter;
        public SellaRexBox() {
            m_Form.Visible = false;
        }
        public OPEN_PAGE FirstPage {
            set { m_Form.FirstPage = value; }
            get { return m_Form.FirstPage; }
        }
        public static Int32[] Version {
            get { return gVersions; }
        }
        public SolralixCanvas Canvas {
            get { return m_Form.FormCanvas; }
        }
        private String VariableGridRowFilter(Object pr, Object v) {
            // Adapts the object-typed GridRowFilter to the typed delegate by casting its two
            // arguments.
            return m_filter((Processor)pr, (Variable)v);
        }
        public SolralixVariableFilter VariableFilter {
            set {
                // Null clears the grid's filter; a non-null delegate is stored and routed through
                // VariableGridRowFilter.
                if (value == null) {
                    m_Form.VariableGridHandler.RowFilter = null;
                    return;
                }
                m_filter = value;
                m_Form.VariableGridHandler.RowFilter = new GridRowFilter(VariableGridRowFilter);
            }
            get { return m_filter; }
        }

        public void Show(System.Windows.Forms.IWin32Window owner, Processor processor) {
            // With start 0 and stop -1 the range check fails, so this overload only shows the form
            // without running.
            Show(owner, processor, 0.0, -1.0, -1.0);
        }
        public void Show(System.Windows.Forms.IWin32Window owner, Processor processor, Double startTime, Double stopTime, Double step) {
            // Saved first so finally can restore them even when the run or the dialog throws.
            Processor.AtAfterAlgebraicComputation afterAlgebraicComputation = processor.AfterAlgebraicComputation;
            Processor.AtBeforeComputation beforeComputation = processor.BeforeComputation;
            Processor.AtAfterComputation afterComputation = processor.AfterComputation;
            try {
                m_Form.Processor = processor;
                processor.AfterAlgebraicComputation = new Processor.AtAfterAlgebraicComputation(m_Form.Sampler);
                processor.BeforeComputation = new Processor.AtBeforeComputation(m_Form.BeforeComputation);
                processor.AfterComputation = new Processor.AtAfterComputation(m_Form.AfterComputation);

                m_Form.Initialize();
                // Runs only for an ordered range and a non-negative step, e.g. (0, 10, 0.1) runs
                // but (0, -1, -1) is skipped.
                if (startTime <= stopTime && step >= 0.0) {
                    processor.Run(startTime, stopTime, step);
                }
                if (owner == null) {
                    m_Form.ShowDialog();
                } else {
                    m_Form.ShowDialog(owner);
                }
            }
            catch (Exception e) {
                // Errors end here, and the caller sees no exception.
                System.Windows.Forms.MessageBox.Show(e.Message, "SellaRex メッセージ");
            }
            finally {
                // Detaches the processor and restores its callbacks whether the run succeeded,
                // failed or was skipped.
                m_Form.Processor = null;
                processor.AfterAlgebraicComputation = afterAlgebraicComputation;
                processor.BeforeComputation = beforeComputation;
                processor.AfterComputation = afterComputation;
            }
        }
        public void Run(Processor processor) {
            // Continues from the processor's own current time, time limit and step.
            Run(processor, processor.Time, processor.TimeLimit, processor.Step);
        }
        public void Run(Processor processor, Double startTime, Double stopTime, Double step) {
            Processor.AtAfterAlgebraicComputation afterAlgebraicComputation = processor.AfterAlgebraicComputation;
            Processor.AtBeforeComputation beforeComputation = processor.BeforeComputation;
            Processor.AtAfterComputation afterComputation = processor.AfterComputation;
            try {
                m_Form.Processor = processor;
                processor.AfterAlgebraicComputation = new Processor.AtAfterAlgebraicComputation(m_Form.Sampler);
                processor.BeforeComputation = new Processor.AtBeforeComputation(m_Form.BeforeComputation);
                processor.AfterComputation = new Processor.AtAfterComputation(m_Form.AfterComputation);

                m_Form.Initialize();
                // Set after Initialize, so the earlier sampling data is kept unless Initialize
                // alone clears it.
                m_Form.ClearSamplingData = false;
                if (startTime <= stopTime && step >= 0.0) {
                    processor.Run(startTime, stopTime, step);
                }
            }
            catch (Exception e) {
                System.Windows.Forms.MessageBox.Show(e.Message, "SellaRex メッセージ");
            }
            finally {
                m_Form.Processor = null;
                processor.AfterAlgebraicComputation = afterAlgebraicComputation;
                processor.BeforeComputation = beforeComputation;
                processor.AfterComputation = afterComputation;
            }
        }
        /// <summary>
        /// Version returns this array itself, so any change a caller makes to it shows up in every
        /// later read.
        /// </summary>
        private static Int32[] gVersions = { 1, 0, 0, 0, 0 };
    }
}
