// The items of the chart's context menu: text, postback argument, the hcMenuFlags entry that marks
// the item as chosen, and whether the item acts on the node under the mouse (its name is sent).
var hcMenuItems = [
    ['Expand / collapse node', 'jsTreeViewCollapseInvoke', null, true],
    ['Expand branch', 'ExpandAll', null, true],
    ['Show only the path to this node', 'jsTreeViewExpandInvoke', null, true],
    ['-'],
    ['Expand all', 'EnableTopNode', 'expandAll'],
    ['Collapse all', 'DisableTopNode', 'collapseAll'],
    ['-'],
    ['Direct layout', 'DirectDrawLayout', 'directDraw'],
    ['Flexible layout', 'FlexiDrawLayout', 'flexiDraw'],
    ['Extended layout', 'FlexiExtendedLayout', 'flexiExtended'],
    ['Track branch', 'EdgeConnectorTreeMode', 'trackBranch'],
    ['-'],
    ['Branch connectors', 'MenuConnectorLineAuto', 'connectorAuto'],
    ['Direct connectors', 'MenuConnectorLineDirect', 'connectorDirect'],
    ['Hook connectors', 'MenuConnectorLineHook', 'connectorHook'],
    ['-'],
    ['Node pictures as tooltips', 'ShowToolTipNode', 'toolTipNode'],
    ['Semi-transparent', 'jsFormat', 'transparentSafe'],
    ['Transparent', 'PrintChartPopup', 'transparent'],
    ['Actual size', 'ActualSizeChart'],
    ['Fit to window', 'FittoChart']
];

// The value sent with an item that does not act on a node.
function hcMenuValue(argument) {
    if (argument == 'ActualSizeChart') return '100';
    if (argument == 'FittoChart') return (window.innerWidth - 40) + 'px&' + (window.innerHeight - 80) + 'px&&';
    return '';
}
