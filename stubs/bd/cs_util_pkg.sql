-- Stand-in for the Oracle package CS_UTIL_PKG: the database fetches a URL over HTTP. A PDF body
-- comes back as Latin-1 text, one character per byte.
CREATE EXTENSION IF NOT EXISTS plpython3u;
DROP SCHEMA IF EXISTS cs_util_pkg CASCADE;
CREATE SCHEMA cs_util_pkg;

CREATE PROCEDURE cs_util_pkg.llamada_url(p_servidor varchar, p_puerto integer, p_uri varchar, p_datos text,
    OUT p_contenido text, OUT p_tipo varchar)
LANGUAGE plpython3u AS $$
import urllib.request
datos = None if p_datos is None else p_datos.encode('utf-8')
with urllib.request.urlopen('http://%s:%d%s' % (p_servidor, p_puerto, p_uri), datos) as respuesta:
    tipo = respuesta.headers.get_content_type()
    return (respuesta.read().decode('latin-1' if tipo == 'application/pdf' else 'utf-8'), tipo)
$$;
