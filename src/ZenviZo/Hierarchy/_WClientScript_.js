// Client side of HierarchyWeb: postbacks, node clicks, hover and the node-picture tooltip.

// Posts the page back with the argument in __EVENTARGUMENT and the value (a node name, a zoom...)
// in __SCRIPTCALLEVENTARGUMENT, and shows the loading text meanwhile.
function hcPostBack(argument, value) {
    var form = document.forms[0];
    var field = form.elements['__SCRIPTCALLEVENTARGUMENT'];
    if (!field) {
        field = document.createElement('input');
        field.type = 'hidden';
        field.name = '__SCRIPTCALLEVENTARGUMENT';
        form.appendChild(field);
    }
    field.value = value;
    var wait = document.getElementById('_0');
    if (wait) wait.style.display = 'block';
    __doPostBack('', argument);
}

function jsNodeClick(name) {
    hcPostBack('jsNodeClick', name);
}

// Node texts and titles carry their line breaks as <bDR/>.
function jsMouseOverEvent(text, target) {
    window.status = text.replace(/<bDR\/>/g, ' ');
    return true;
}

function jsMouseMoveEvent(text, target) {
    return true;
}

function jsMouseOutEvent(text, target) {
    window.status = '';
    return true;
}

// Keeps the node tooltip open while the mouse is on it.
function jsMouseOverEventTooltip(chartId, path, imageId) {
    document.getElementById('iToolTip1').style.visibility = 'visible';
}

// Shows the picture of the node (200 x 200 px, the index-th in the strip of node pictures) beside it.
function jsMouseOverEventNodeToolTip(floater, tipId, index, path, imageId, offset) {
    var tip = document.getElementById(tipId);
    var box = floater.firstChild.getBoundingClientRect();
    tip.style.backgroundImage = "url('" + path + '?hchartdemo=initial&hchart_id=' + imageId + ".ntd')";
    tip.style.backgroundPosition = (offset - 200 * index) + 'px 0';
    tip.style.left = (box.right + 4) + 'px';
    tip.style.top = box.top + 'px';
    tip.style.visibility = 'visible';
}

function onmouseout_ToolTipShow(tipId) {
    document.getElementById(tipId).style.visibility = 'hidden';
}

function hsClientScrollEvent(id) {
    var tip = document.getElementById('iToolTip1');
    if (tip) tip.style.visibility = 'hidden';
}

// The node areas carry their tooltip calls in data-shape and data-pos.
window.addEventListener('load', function () {
    var nodes = document.querySelectorAll('div.Node[title]');
    for (var n = 0; n < nodes.length; n++) nodes[n].title = nodes[n].title.replace(/<bDR\/>/g, '\n');
    var floaters = document.querySelectorAll('div.Floater[data-shape]');
    for (var i = 0; i < floaters.length; i++) {
        var over = /jsMouseOverEventNodeToolTip\(.*?\);/.exec(floaters[i].getAttribute('data-shape'));
        var out = /onmouseout_ToolTipShow\(.*?\);/.exec(floaters[i].getAttribute('data-pos'));
        if (over) floaters[i].onmouseover = new Function(over[0]);
        if (out) floaters[i].onmouseout = new Function(out[0]);
    }
});
