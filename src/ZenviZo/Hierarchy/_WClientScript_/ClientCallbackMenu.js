// The context menu of the chart: a right click shows the items of hcMenuItems (the node ones only
// over a node) and a chosen item posts back its argument.
(function () {
    var menu = null;

    function hide() {
        if (menu) menu.parentNode.removeChild(menu);
        menu = null;
    }

    function add(item, name) {
        var entry = document.createElement(item[0] == '-' ? 'hr' : 'div');
        if (item[0] != '-') {
            entry.appendChild(document.createTextNode(item[0]));
            if (item[2] && hcMenuFlags[item[2]]) entry.className = 'on';
            entry.onclick = function () {
                hide();
                hcPostBack(item[1], item[3] ? name : hcMenuValue(item[1]));
            };
        }
        menu.appendChild(entry);
    }

    function show(e) {
        hide();
        var floater = e.target.closest('div.Floater');
        var name = floater ? floater.getAttribute('data-name') : null;
        menu = document.createElement('div');
        menu.className = 'hcMenu';
        for (var i = 0; i < hcMenuItems.length; i++) {
            if (!hcMenuItems[i][3] || name) add(hcMenuItems[i], name);
        }
        while (menu.firstChild && menu.firstChild.tagName == 'HR') menu.removeChild(menu.firstChild);
        menu.style.left = e.clientX + 'px';
        menu.style.top = e.clientY + 'px';
        document.body.appendChild(menu);
        e.preventDefault();
    }

    var charts = document.querySelectorAll('div.hcChart');
    for (var i = 0; i < charts.length; i++) charts[i].addEventListener('contextmenu', show);
    document.addEventListener('click', function (e) {
        if (menu && !menu.contains(e.target)) hide();
    });
})();
