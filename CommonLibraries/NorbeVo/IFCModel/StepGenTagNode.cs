/*
 * Tag object pairing a node kind with the StepGen node, group, item or value it refers to; the
 * kind defaults to node.
 */
using DravaVo;
using System.Windows.Forms;

namespace CommonLibraries.NorbeVo.IFCModel
{
    public class StepGenTagNode
    {
        public enum nodeType { node, group, item, itemChildren, quantity,quantities,value };
        public StepGenNode node = null;
        public StepGenGroup group = null;
        public StepGenItem item = null;
        public StepGenValue value = null;

        public nodeType type = nodeType.node;
    }
}
