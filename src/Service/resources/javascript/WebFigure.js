// The WebFigure view. It reads the figure's values from its page's URL, asks the service for the
// figure's view (function=properties), shows the figure as an image (function=render) and turns
// it when the user drags on it.
(function () {
    // The values come after the second '?', each URL-encoded.
    var values = {};
    location.href.split("?").slice(2).join("?").split("&").forEach(function (pair) {
        var parts = pair.split("=");
        values[parts[0]] = decodeURIComponent((parts[1] || "").replace(/[+]/g, " "));
    });

    var service = (values.root || "") + "__WebFigures.ashx?id=" + encodeURIComponent(values.id || "") +
        "&scope=" + encodeURIComponent(values.scope || "");
    var image = document.getElementById("figure");
    var rotation = parseInt(values.azimuth, 10) || 0;
    var elevation = parseInt(values.elevation, 10) || 0;
    var shown = null;
    var loading = false;
    var drag = null;

    // Asks for the figure at the frame's size and the current view; while an image is loading,
    // the next one waits for it.
    function render() {
        var url = service + "&function=render&width=" + window.innerWidth + "&height=" + window.innerHeight +
            "&rotation=" + rotation + "&elevation=" + elevation;
        if (!loading && url !== shown) {
            loading = true;
            shown = url;
            image.src = url;
        }
    }

    image.onload = image.onerror = function () {
        loading = false;
        render();
    };

    document.body.style.backgroundColor = values.backgroundcolor || "#FFFFFF";

    // The service answers function=properties with a call of jsoncallback.
    window.jsoncallback = function (view) {
        rotation = view.azimuth;
        elevation = view.elevation;
        document.body.style.backgroundColor = view.backgroundColor;
        render();
    };
    var properties = document.createElement("script");
    properties.src = service + "&function=properties";
    document.body.appendChild(properties);

    // Dragging across turns the figure about its vertical axis; dragging up and down tilts it.
    image.onmousedown = function (event) {
        drag = { x: event.clientX, y: event.clientY, rotation: rotation, elevation: elevation };
        return false;
    };
    window.onmousemove = function (event) {
        if (drag) {
            rotation = Math.round(drag.rotation - (event.clientX - drag.x) / 2);
            elevation = Math.max(-90, Math.min(90, Math.round(drag.elevation + (event.clientY - drag.y) / 2)));
            render();
        }
    };
    window.onmouseup = function () {
        drag = null;
    };
})();
