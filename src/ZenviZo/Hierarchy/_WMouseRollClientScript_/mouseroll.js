// Zooms the chart by 10% steps between 100% and hpZoomMaximum: the mouse wheel over the chart (zoomByMouse)
// and the +/- buttons at its bottom right (zoomVisible) post ActualSizeChart with the new percent.
// hcClientMouseRollVars.zoomMaximum holds hpZoomMaximum, zoomValue the current zoom.
(function () {
    var vars = hcClientMouseRollVars;
    var current = Math.round(vars.zoomValue);
    var wanted = current;
    var timer = null;

    function zoom(step) {
        wanted = Math.min(vars.zoomMaximum, Math.max(100, wanted + 10 * step));
        clearTimeout(timer);
        timer = setTimeout(function () {
            if (wanted != current) hcPostBack('ActualSizeChart', String(wanted));
        }, 300);
    }

    var charts = document.querySelectorAll('div.hcChart');
    var chart = charts[charts.length - 1];
    if (!chart) return;
    if (vars.zoomByMouse) {
        hcAddMouseWheel(chart, function (e, step) {
            e.preventDefault();
            zoom(step);
        });
    }
    if (vars.zoomVisible) {
        var bar = document.createElement('div');
        bar.className = 'hcZoom';
        [['+', 1], ['-', -1]].forEach(function (b) {
            var button = document.createElement('button');
            button.type = 'button';
            button.appendChild(document.createTextNode(b[0]));
            button.onclick = function () { zoom(b[1]); };
            bar.appendChild(button);
        });
        chart.parentNode.style.position = 'relative';
        chart.parentNode.appendChild(bar);
    }
})();
