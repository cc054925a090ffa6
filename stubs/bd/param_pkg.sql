-- Stand-in for the Oracle package PARAM_PKG: SGA parameters; an unset one gives null.
DROP SCHEMA IF EXISTS param_pkg CASCADE;
CREATE SCHEMA param_pkg;

CREATE PROCEDURE param_pkg.dame_param(p_param_cod varchar, OUT p_resultado varchar)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT valor INTO p_resultado FROM param_sga WHERE param_cod = p_param_cod;
END $$;
